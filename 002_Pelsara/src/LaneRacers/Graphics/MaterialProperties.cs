using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.Graphics {

    /// <summary>
    /// Represents a material property override on a renderer.
    /// Use this when you might have several objects with renderers that use the same material, but needs different properties.
    /// </summary>
    public class MaterialProperties : MonoBehaviour {

        /// <summary>
        /// A new block is built on every update, so entries removed from Properties do not linger
        /// on the renderers.
        /// </summary>
        private MaterialPropertyBlock propertyBlock;
        /// <summary>
        /// Edits to this list show on the renderers only after UpdateProperties is called.
        /// </summary>
        public List<MaterialProperty> Properties = new List<MaterialProperty>();
        
        private List<Renderer> renderers = new List<Renderer>();

        public void Awake() {
            UpdateProperties();
        }

        /// <summary>
        /// Gets all renderers and store them in a local list.
        /// </summary>
        private void GetAllRenderers() {
            renderers.Clear();
            renderers.AddRange(GetComponentsInChildren<Renderer>());
        }

        /// <summary>
        /// Passing a null block removes this component's overrides from every child renderer. The
        /// list is emptied too, so a later UpdateProperties writes an empty block.
        /// </summary>
        public void ClearProperties() {
            GetAllRenderers();
            for (int i = 0; i < renderers.Count; i++) {
                renderers[i].SetPropertyBlock(null);
            }
            Properties.Clear();
        }

        /// <summary>
        /// The same block goes to every child renderer, so they keep their shared material while
        /// showing these values.
        /// </summary>
        public void UpdateProperties() {
            GetAllRenderers();
            PopulateMaterialBlock();
            
            for (int i = 0; i < renderers.Count; i++) {
                renderers[i].SetPropertyBlock(propertyBlock);
            }
        }

        /// <summary>
        /// Clears and then populates the material block with the material properties in order to have them show up on the mesh.
        /// </summary>
        private void PopulateMaterialBlock() {

            // Create a new material block.
            propertyBlock = new MaterialPropertyBlock();

            // Loop material properties.
            for (int i = 0; i < Properties.Count; i++) {
                MaterialProperty prop = Properties[i];

                // Override the correct values depending on the type.
                switch (prop.Type) {
                    // None has no case here, so such entries are ignored.
                    case MaterialPropertyType.Color:
                        propertyBlock.SetColor(prop.PropertyName, prop.Color);
                        break;

                    case MaterialPropertyType.Float:
                        propertyBlock.SetFloat(prop.PropertyName, prop.FloatValue);
                        break;

                    case MaterialPropertyType.Texture2D:
                        // A missing texture is left out of the block, so the material's own
                        // texture shows, and the warning points at this object.
                        if (prop.Texture != null) {
                            propertyBlock.SetTexture(prop.PropertyName, prop.Texture);
                        }
                        else {
                            Debug.LogWarning("Texture2D property is null", gameObject);
                        }
                        break;

                    case MaterialPropertyType.Texture:
                        if (prop.DefaultTexture != null) {
                            propertyBlock.SetTexture(prop.PropertyName, prop.DefaultTexture);
                        }
                        else {
                            Debug.LogWarning("Texture property is null", gameObject);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Adds properties from another collection and updates.
        /// </summary>
        public void Add(MaterialPropertyCollection collection, bool append) {
            // With append false the list is replaced; with true, earlier entries stay, and a later
            // entry with the same name wins in the block.
            if (!append) Properties.Clear();

            this.Properties.AddRange(collection.Properties);
            UpdateProperties();
        }
    }
}
