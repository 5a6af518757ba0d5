/*
 * Renders a GameObject, or a pooled instance of a prefab, into a RenderTexture. It attaches the
 * object to a camera location, moves its hierarchy onto snapshot layers, and can draw a shadow
 * pass and a glow pass before a single manual Render call; afterwards it puts the changed state
 * back. It also streams live views. StreamPrefab parents a spawned instance under the snapshot
 * camera, which then stays enabled on a caller-supplied texture. StreamPrefabFullscreen attaches
 * the instance to a location and makes CameraControllerService use the fullscreen camera. Saved
 * layers, the live instance and the streaming flag are shared by these paths until one of the
 * CloseStream implementations or OnDespawn tears them down.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.SubPrefab;
using Pelsara.LaneRacers.Snapshots.Camera;
using Pelsara.LaneRacers.Snapshots.Visuals;
using Pelsara.Pooling;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
    /// <summary>
    /// Both CloseStream methods are explicit interface implementations, so the teardown a caller
    /// gets depends on whether it holds an ISingletonSnapshotRenderer or an IRendererInstance.
    /// </summary>
    public class SnapshotRenderer : MonoBehaviour, IOnDespawn, ISingletonSnapshotRenderer, IRendererInstance
    {
        public bool IsStreaming { get { return isStreaming; } }

        [Inject]
        private CameraControllerService cameraControllerService;
        [SerializeField]
        private AspectCamera snapshotCamera;
        [SerializeField]
        private AspectCamera fullscreenCamera;
        [SerializeField]
        private ShaderProperties shaderProperties;

        [SerializeField]
        private GameObject shadowBuilder;
        [SerializeField]
        private UnityEngine.Camera shadowCamera;
        [SerializeField]
        private Shader shadowProjectionShader;

        [SerializeField]
        private bool enableShadowsInEditor = true;

        /// <summary>
        /// Holds the original layer of every object in the current target's hierarchy, from
        /// StoreLayers until RestoreLayers. Dictionary.Add throws on a duplicate key, so
        /// StoreLayers must not run twice over the same objects without a RestoreLayers in between.
        /// </summary>
        private Dictionary<GameObject, int> gameObjectsToLayers = new Dictionary<GameObject, int>();
        /// <summary>
        /// A scratch list reused by StoreLayers and emptied after each use.
        /// </summary>
        private List<Transform> childrenTransforms = new List<Transform>();

        /// <summary>
        /// Static and shared by every renderer instance; each entry's index in this list decides
        /// how high its renderer is placed.
        /// </summary>
        private static List<SnapshotRenderer> localStreamingRenderers = new List<SnapshotRenderer>();
        private SnapshotCameraPositionComponent livePrefabCameraPositionComponent;
        private GameObject livePrefabInstance;
        private bool isStreaming;

        /// <summary>
        /// Vertical spacing between streaming renderers: the first registered sits at y = 30, the
        /// second at y = 60, and so on.
        /// </summary>
        private const float YOFFSET_BETWEEN_RENDERS = 30.0f;

        private void Awake()
        {
            // Injection runs before anything else so cameraControllerService is set before any
            // stream can start.
            ServiceInjector.InjectInto(this);
            UnityEngine.Camera localSnapshotCamera = snapshotCamera.GetComponent<UnityEngine.Camera>();
            // The snapshot camera stays disabled so it draws only on the explicit Render call in
            // Shoot, or while Stream has enabled it.
            localSnapshotCamera.enabled = false;
            localSnapshotCamera.targetTexture = null;
        }

        /// <summary>
        /// Spawns a pooled instance, renders it and despawns it again. A null prefab is logged and
        /// yields null. The returned texture is not tied to the despawned instance.
        /// </summary>
        public RenderTexture ShootPrefab(GameObject targetPrefab, SnapshotCameraLocationID targetCameraLocationId, SnapshotSize size, RenderTexture targetTexture = null, SnapshotTexture.GlowConfig glowConfig = null)
        {
            if (targetPrefab == null)
            {
                Debug.LogError("Tried to snapshot a null-prefab");
                return null;
            }

            GameObject targetGameObject = SimplePool.Spawn(targetPrefab);
            targetGameObject.SetActive(true);
            RenderTexture resultTexture = Shoot(targetGameObject, targetCameraLocationId, targetTexture, size, glowConfig);
            SimplePool.Despawn(targetGameObject);
            return resultTexture;
        }

        /// <summary>
        /// Shoot reparents the object and zeroes its local transform. So the parent, local
        /// position, rotation, scale and active flag are recorded first and written back
        /// afterwards. SetParent with false keeps the local values, which are then reassigned
        /// explicitly.
        /// </summary>
        public RenderTexture ShootGameObject(GameObject targetGameObject, SnapshotCameraLocationID targetCameraLocationId, SnapshotSize size, RenderTexture targetTexture = null, SnapshotTexture.GlowConfig glowConfig = null)
        {
            Transform targetTransform = targetGameObject.transform;
            Transform originalParent = targetTransform.parent;
            Vector3 origLocalPosition = targetTransform.localPosition;
            Quaternion origLocalRotation = targetTransform.localRotation;
            Vector3 origLocalScale = targetTransform.localScale;
            bool origActiveSelf = targetGameObject.activeSelf;

            targetGameObject.SetActive(true);
            RenderTexture resultTexture = Shoot(targetGameObject, targetCameraLocationId, targetTexture, size, glowConfig);
            targetTransform.SetParent(originalParent, false);
            targetTransform.localPosition = origLocalPosition;
            targetTransform.localRotation = origLocalRotation;
            targetTransform.localScale = origLocalScale;
            targetGameObject.SetActive(origActiveSelf);
            return resultTexture;
        }

        /// <summary>
        /// Order matters: layers are saved before SetupTargetLayer overwrites them, settings are
        /// applied before the texture is created and the shader passes run, and every temporary
        /// change is undone after the one Render call.
        /// </summary>
        private RenderTexture Shoot(GameObject targetGameObject, SnapshotCameraLocationID targetCameraLocationId, RenderTexture targetTexture, SnapshotSize size, SnapshotTexture.GlowConfig glowConfig)
        {
            SnapshotCameraPositionComponent cameraPositionComponent = targetCameraLocationId.Get<SnapshotCameraPositionComponent>();

            // Nested SubPrefabs, including inactive ones, are expanded only when IsPrefab reports
            // false for the target.
            if (!targetGameObject.IsPrefab())
            {
                foreach (Pelsara.Framework.SubPrefab.SubPrefab subPrefab in targetGameObject.GetComponentsInChildren<Pelsara.Framework.SubPrefab.SubPrefab>(true))
                {
                    subPrefab.Instantiate();
                }
            }

            StoreLayers(targetGameObject);

            SetupCamera(cameraPositionComponent);
            SetupTargetLayer(targetGameObject, cameraPositionComponent.Composition);

            // Shadows are on by default; only a supplied glow config can turn them off.
            bool allowShadows = true;

            if (glowConfig != null)
            {
                allowShadows = glowConfig.allowShadows;
            }

            if (allowShadows)
            {
                shadowBuilder.SetActive(true);
            }

            // After AddObject the local position, rotation and scale are reset to identity, so any
            // offset must come from the hierarchy above it, such as the container pose that
            // SnapshotSettings applies.
            cameraPositionComponent.AddObject(targetGameObject);

            targetGameObject.transform.localPosition = new Vector3(0, 0, 0);
            targetGameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            targetGameObject.transform.localScale = new Vector3(1, 1, 1);

            // A root Animator is disabled for the render and then returned to its previous enabled
            // state, so an Animator that was already off stays off.
            Animator animator = targetGameObject.GetComponent<Animator>();
            bool animatorWasEnabled = false;
            if (animator != null)
            {
                animatorWasEnabled = animator.enabled;
                animator.enabled = false;
            }

            SnapshotSettings snapshotSettings = targetGameObject.GetComponent<SnapshotSettings>();
            if (snapshotSettings != null)
            {
                snapshotSettings.ApplySettings(targetCameraLocationId, snapshotCamera, targetGameObject, cameraPositionComponent);
            }
            // A texture is created only when the caller passed none. Its size comes from a
            // SnapshotTextureSettings component on the target if one exists, otherwise from the
            // default for the requested size.
            if (targetTexture == null)
            {
                targetTexture = CreateRenderTexture(targetGameObject, size);
            }

            if (allowShadows)
            {
                // The shadow camera draws with the projection shader before the snapshot camera's
                // own render further down.
                shadowCamera.RenderWithShader(shadowProjectionShader, null);
            }

            // The camera stays disabled and gets the target texture. The aspect-based field of
            // view is then recomputed, after the texture is assigned.
            snapshotCamera.Camera.enabled = false;
            snapshotCamera.Camera.targetTexture = targetTexture;
            snapshotCamera.UpdateAspectRatioFoV();

            // Every renderer in the hierarchy gets a new copy of its shared material before the
            // properties are set. Replacements for this camera ID then copy the materials again
            // and swap matching shaders.
            SetShaderProperties(targetGameObject.transform, shaderProperties);
            if (snapshotSettings != null)
            {
                CameraLocationPositionSettings positionSettings = snapshotSettings.GetForCameraId(targetCameraLocationId);
                if (positionSettings != null)
                {
                    foreach(ShaderReplacement replacement in positionSettings.shaderReplacements)
                    {
                        ReplaceShader(targetGameObject.transform, replacement.shaderToReplace, replacement.replacementShader);
                    }
                }
            }

            // With a glow config, a GlowObjectCmd is added to the target, forced to the glow
            // colour, and the camera's glow components are enabled. The command buffer is rebuilt
            // with the requested glow size before rendering.
            var glowController = snapshotCamera.Camera.GetComponent<GlowController>();
            if (glowConfig != null)
            {
                targetGameObject.gameObject.AddComponent<GlowObjectCmd>();
                GlowObjectCmd glowObjectCommand = targetGameObject.gameObject.GetComponent<GlowObjectCmd>();

                glowObjectCommand.GlowEnabled = true;
                glowObjectCommand.ForceColor(glowConfig.glowColor);

                glowController.enabled = true;
                snapshotCamera.Camera.GetComponent<GlowComposite>().enabled = true;
                glowController.RebuildCommandBuffer(glowConfig.glowSize);
            }

            // The one render that fills the target texture.
            snapshotCamera.Camera.Render();

            // Teardown: clear the camera target, restore the Animator, put layers back, hide the
            // shadow builder and detach the object from the location.
            snapshotCamera.Camera.targetTexture = null;
            if (animator != null)
            {
                animator.enabled = animatorWasEnabled;
            }

            RestoreLayers();

            shadowBuilder.SetActive(false);

            cameraPositionComponent.RemoveObject(targetGameObject);
            
            // Both glow components are disabled whether or not glow was used in this call.
            snapshotCamera.Camera.GetComponent<GlowController>().enabled = false;
            snapshotCamera.Camera.GetComponent<GlowComposite>().enabled = false;

            // This is either the caller's texture or one created here.
            return targetTexture;
        }

        /// <summary>
        /// Walks the hierarchy depth-first. Each Renderer's material is replaced by a copy of its
        /// sharedMaterial, and the property set is applied to that copy.
        /// </summary>
        private void SetShaderProperties(Transform parent, ShaderProperties shaderProperties)
        {
            Renderer renderer = parent.GetComponent<Renderer>();

            if (renderer != null)
            {
                Material newMaterial = new Material(renderer.sharedMaterial);
                renderer.material = newMaterial;
                if (newMaterial != null)
                {
                    shaderProperties.ApplyShaderProperties(newMaterial);
                }
            }

            for (int i = 0; i < parent.childCount; ++i)
            {
                SetShaderProperties(parent.GetChild(i), shaderProperties);
            }
        }

        /// <summary>
        /// Gives every Renderer a material copy even when no swap happens. The shader is swapped
        /// only when it is the same reference as toReplace.
        /// </summary>
        private void ReplaceShader(Transform parent, Shader toReplace, Shader replacement)
        {
            Renderer renderer = parent.GetComponent<Renderer>();

            if (renderer != null)
            {
                Material newMaterial = new Material(renderer.sharedMaterial);
                renderer.material = newMaterial;
                if (newMaterial.shader == toReplace)
                {
                    newMaterial.shader = replacement;
                }
            }

            for (int i = 0; i < parent.childCount; ++i)
            {
                ReplaceShader(parent.GetChild(i), toReplace, replacement);
            }
        }

        private static RenderTexture CreateRenderTexture(GameObject gameObject, SnapshotSize size)
        {
            RenderTexture rt;
            SnapshotTextureSettings textureSettings = gameObject.GetComponent<SnapshotTextureSettings>();
            if (textureSettings == null)
            {
                rt = SnapshotTextureSettings.CreateDefaultTexture(size);
            }
            else
            {
                rt = textureSettings.CreateTexture(size);
            }
            
            return rt;
        }

        /// <summary>
        /// Writes back each saved layer and empties the map, so the next StoreLayers starts from
        /// empty.
        /// </summary>
        private void RestoreLayers()
        {
            foreach(KeyValuePair<GameObject, int> kvp in gameObjectsToLayers)
            {
                kvp.Key.layer = kvp.Value;
            }

            gameObjectsToLayers.Clear();
        }

        /// <summary>
        /// The include-inactive flag is true, and the root's own Transform is returned too, so
        /// every object in the hierarchy has its layer saved.
        /// </summary>
        private void StoreLayers(GameObject gameObjectInstance)
        {
            gameObjectInstance.GetComponentsInChildren(true, childrenTransforms);

            foreach(Transform child in childrenTransforms)
            {
                gameObjectsToLayers.Add(child.gameObject, child.gameObject.layer);
            }

            childrenTransforms.Clear();
        }

        /// <summary>
        /// FOV mode Vertical maps to a lerp of 0 and every other mode to 1. The culling mask is always
        /// set on snapshotCamera, whichever camera is passed in.
        /// </summary>
        private void SetupCamera(AspectCamera targetCamera, SnapshotCameraPositionComponent cameraCompositionComponent)
        {
            targetCamera.FixateFieldOfViewLerp = cameraCompositionComponent.FixateFieldOfViewMode == FixateFieldOfViewMode.Vertical ? 0 : 1;
            targetCamera.FieldOfView = cameraCompositionComponent.FieldOfView;
            // ObjectOnly makes the camera see only the snapshot and snapshot-shadow layers, which
            // matches SetupTargetLayer moving the object to SNAPSHOT. FullScene uses the default
            // mask, so the surroundings show as well. Any other value is logged and leaves the
            // mask unchanged.
            switch (cameraCompositionComponent.Composition)
            {
                case SnapshotCompositionType.ObjectOnly:
                    snapshotCamera.Camera.cullingMask = Layers.SNAPSHOT_MASK | Layers.SNAPSHOT_SHADOW_MASK;
                    break;
                case SnapshotCompositionType.FullScene:
                    snapshotCamera.Camera.cullingMask = Layers.DEFAULT_MASK;
                    break;
                default:
                    Debug.LogError("Unknown targetComposition: " + cameraCompositionComponent.Composition);
                    break;
            }
        }

        private void SetupCamera(SnapshotCameraPositionComponent cameraCompositionComponent)
        {
            SetupCamera(snapshotCamera, cameraCompositionComponent);
        }

        /// <summary>
        /// ObjectOnly moves the whole hierarchy to SNAPSHOT and FullScene moves it to DEFAULT. Any
        /// other composition leaves the layers unchanged.
        /// </summary>
        private static void SetupTargetLayer(GameObject targetObject, SnapshotCompositionType targetComposition)
        {
            switch(targetComposition)
            {
                case SnapshotCompositionType.ObjectOnly:
                    targetObject.SetLayerRecursive(Layers.SNAPSHOT);
                    break;
                case SnapshotCompositionType.FullScene:
                    targetObject.SetLayerRecursive(Layers.DEFAULT);
                    break;
            }
        }

        /// <summary>
        /// Requires livePrefabInstance to be set already. The location component is kept so
        /// ISingletonSnapshotRenderer.CloseStream can detach the instance later.
        /// </summary>
        private void StreamFullscreen(SnapshotCameraLocationID targetCameraLocationId)
        {
            livePrefabCameraPositionComponent = targetCameraLocationId.Get<SnapshotCameraPositionComponent>();
            SetupCamera(fullscreenCamera, livePrefabCameraPositionComponent);

            livePrefabCameraPositionComponent.AddObject(livePrefabInstance);

            isStreaming = true;

            cameraControllerService.SetOverrideCamera(fullscreenCamera);
        }

        /// <summary>
        /// Parents the instance to the location object's parent with its local transform reset. The
        /// one-argument ApplySettings then positions the instance itself before the fullscreen
        /// stream starts.
        /// </summary>
        public void StreamPrefabFullscreen(GameObject targetPrefab, SnapshotCameraLocationID targetCameraLocationId)
        {
            livePrefabInstance = SimplePool.Spawn(targetPrefab);
            livePrefabInstance.transform.SetParent(targetCameraLocationId.GameObject.transform.parent, false);
            livePrefabInstance.transform.ResetLocal();
            SnapshotSettings snapshotSettings = livePrefabInstance.GetComponent<SnapshotSettings>();
            if (snapshotSettings != null)
            {
                snapshotSettings.ApplySettings(targetCameraLocationId);
            }

            StreamFullscreen(targetCameraLocationId);
        }

        /// <summary>
        /// Layers saved here stay recorded until IRendererInstance.CloseStream or OnDespawn
        /// restores them.
        /// </summary>
        private void Stream(SnapshotCameraLocationID targetCameraLocationId, RenderTexture renderTexture)
        {
            SnapshotCameraPositionComponent cameraPositionComponent = targetCameraLocationId.Get<SnapshotCameraPositionComponent>();

            SetupCamera(snapshotCamera, cameraPositionComponent);

            StoreLayers(livePrefabInstance);
            SetupTargetLayer(livePrefabInstance, cameraPositionComponent.Composition);

            // The true flag keeps the instance's world pose while it moves under the camera. The
            // camera's own local pose is then reset to identity.
            livePrefabInstance.transform.SetParent(snapshotCamera.transform, true);
            snapshotCamera.transform.localPosition = Vector3.zero;
            snapshotCamera.transform.localRotation = Quaternion.identity;

            snapshotCamera.Camera.targetTexture = renderTexture;
            snapshotCamera.UpdateAspectRatioFoV();
            // Unlike Shoot, the camera is left enabled, so it keeps drawing into renderTexture
            // until the stream is closed.
            snapshotCamera.Camera.enabled = true;

            isStreaming = true;
        }

        /// <summary>
        /// The renderer registers itself in the shared list before the instance is placed and
        /// streamed, which also places this renderer at its stacking height.
        /// </summary>
        public void StreamPrefab(GameObject targetPrefab, SnapshotCameraLocationID targetCameraLocationId, SnapshotSize size, RenderTexture renderTexture)
        {
            livePrefabInstance = SimplePool.Spawn(targetPrefab);
            RegisterLocalStreamingRenderer();
            livePrefabInstance.transform.SetParent(targetCameraLocationId.GameObject.transform.parent, false);
            livePrefabInstance.transform.ResetLocal();

            SnapshotSettings snapshotSettings = livePrefabInstance.GetComponent<SnapshotSettings>();
            if (snapshotSettings != null)
            {
                snapshotSettings.ApplySettings(targetCameraLocationId);
            }

            Stream(targetCameraLocationId, renderTexture);
        }

        /// <summary>
        /// Appends this renderer and re-spaces every entry in list order. For example, with two
        /// renderers already registered, the three end up at y = 30, 60 and 90.
        /// </summary>
        private void RegisterLocalStreamingRenderer()
        {
            localStreamingRenderers.Add(this);

            Vector3 localPosition = Vector3.zero;
            localPosition.y += YOFFSET_BETWEEN_RENDERS;

            for (int i = 0; i < localStreamingRenderers.Count; ++i)
            {
                localStreamingRenderers[i].transform.localPosition = localPosition;
                localPosition.y += YOFFSET_BETWEEN_RENDERS;
            }
        }

        private void RemoveLocalStreamingRenderer()
        {
            localStreamingRenderers.Remove(this);
        }

        /// <summary>
        /// Shared part of both teardowns: clear the flag and return a live instance, if any, to the
        /// pool.
        /// </summary>
        private void CloseStream()
        {
            isStreaming = false;

            if (livePrefabInstance != null)
            {
                SimplePool.Despawn(livePrefabInstance);
                livePrefabInstance = null;
            }
        }

        /// <summary>
        /// Also restores the layers saved by Stream, leaves the shared height list, and turns off
        /// the snapshot camera component and its Camera with no target.
        /// </summary>
        void IRendererInstance.CloseStream()
        {
            CloseStream();
            RestoreLayers();
            RemoveLocalStreamingRenderer();
            snapshotCamera.enabled = false;
            snapshotCamera.Camera.enabled = false;
            snapshotCamera.Camera.targetTexture = null;
        }

        /// <summary>
        /// Detaches the instance from the location used by StreamFullscreen before despawning it.
        /// The camera override is released only while the fullscreen camera is enabled.
        /// </summary>
        void ISingletonSnapshotRenderer.CloseStream()
        {
            if (livePrefabCameraPositionComponent != null)
            {
                livePrefabCameraPositionComponent.RemoveObject(livePrefabInstance);
                livePrefabCameraPositionComponent = null;
            }
            CloseStream();
            if (fullscreenCamera.enabled)
            {
                cameraControllerService.DisableCameraOverride();
            }
        }

        /// <summary>
        /// Called when the pool despawns this renderer. It puts saved layers back and returns any
        /// live instance.
        /// </summary>
        public void OnDespawn()
        {
            RestoreLayers();

            if (livePrefabInstance != null)
            {
                SimplePool.Despawn(livePrefabInstance);
                livePrefabInstance = null;
            }
        }
    }
}
