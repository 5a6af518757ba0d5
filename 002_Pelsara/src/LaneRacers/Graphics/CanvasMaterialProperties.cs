using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Graphics {
    /// <summary>
    /// Represents a material property override on a ui canvas renderer.
    /// Use this when you might have several objects with canvas images that use the same material, but needs different properties.
    /// </summary>
    public class CanvasMaterialProperties : MonoBehaviour {

        /// <summary>
        /// The serialized list is changed in place by Add, which either clears it or extends it.
        /// </summary>
        [SerializeField]
        private MaterialPropertyCollection propertyCollection;
        
        /// <summary>
        /// This list is reused between updates and refilled on every UpdateProperties call.
        /// </summary>
        private List<CanvasRenderer> renderers = new List<CanvasRenderer>();

        /// <summary>
        /// Per-renderer copies of the material, so overrides stay local to this object.
        /// </summary>
        private Dictionary<CanvasRenderer, Material> instances = new Dictionary<CanvasRenderer, Material>();


        public List<MaterialProperty> Properties {
            get { return propertyCollection.Properties; }
        }
        
        private void Awake() {
            UpdateProperties();
        }

        private void OnDestroy() {
            foreach (Material instance in instances.Values) {
                Destroy(instance);
            }
        }

        /// <summary>
        /// Gets all renderers and store them in a local list.
        /// </summary>
        private void GetAllRenderers() {
            renderers.Clear();
            renderers.AddRange(GetComponentsInChildren<CanvasRenderer>());
        }

        /// <summary>
        /// Child canvas renderers are collected again on each call, so children added since Awake
        /// are included. Values go onto a per-renderer copy of the material, so other objects
        /// drawing with the same material are not affected.
        /// </summary>
        public void UpdateProperties() {

            // Get all renderers.
            GetAllRenderers();

            // Validate each renderer.
            for (int j = 0; j < renderers.Count; j++) {

                // Get the renderer.
                CanvasRenderer r = renderers[j];

                // Get the material instance.
                Material material = r.GetMaterial();

                // A renderer without a material is skipped with a warning, and the pass moves on
                // to the next renderer.
                if (material == null) {
                    Debug.LogWarningFormat("Material null on '{0}'", r.name);
                    continue;
                }

                Material instance;
                if (!instances.TryGetValue(r, out instance) || instance != material) {
                    if (instance != null) Destroy(instance);
                    instance = new Material(material);
                    instances[r] = instance;
                    r.SetMaterial(instance, 0);
                }
                material = instance;

                // Loop all the properties.
                for (int i = 0; i < Properties.Count; i++) {

                    // Get the property.
                    MaterialProperty prop = Properties[i];
                    if (prop == null) {
                        Debug.LogWarning("Skipping null MaterialProperty");
                        continue;
                    }

                    // Depending on its type, write the correct value to the property on the material.
                    switch (prop.Type) {
                        // None is an empty slot and writes nothing.
                        case MaterialPropertyType.None:
                            break;
                        case MaterialPropertyType.Color:
                            material.SetColor(prop.PropertyName, prop.Color);
                            break;
                        case MaterialPropertyType.Float:
                            material.SetFloat(prop.PropertyName, prop.FloatValue);
                            break;
                        case MaterialPropertyType.Texture2D:
                            material.SetTexture(prop.PropertyName, prop.Texture);
                            break;
                        // Texture reads DefaultTexture rather than Texture. Each type has its own
                        // field, matching the two texture constructors.
                        case MaterialPropertyType.Texture:
                            material.SetTexture(prop.PropertyName, prop.DefaultTexture);
                            break;
                        default:
                            // An unknown type throws here, which leaves the remaining properties
                            // and renderers unwritten.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Adds properties from another collection and updates.
        /// </summary>
        public void Add(MaterialPropertyCollection collection, bool append) {
            // With append false the serialized list is emptied first, so the new collection
            // replaces the old overrides.
            if (!append) propertyCollection.Properties.Clear();

            this.propertyCollection.Properties.AddRange(collection.Properties);
            UpdateProperties();
        }
    }
}
