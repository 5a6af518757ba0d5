/*
 * Stores, per camera location ID, how an object is placed for snapshots: position, scale,
 * rotation, an optional pose animation, a shadow type with offsets, and shader replacements.
 * SnapshotRenderer looks up the entry for the active location. The one-argument ApplySettings
 * moves this object's own transform. The four-argument form instead switches and offsets the
 * shadow objects on the location component and poses its object container. AddSettings grows the
 * array with an entry for a new ID, ignoring IDs that already exist.
 */
using System.Linq;

namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
    using System.Collections.Generic;
    using UnityEngine;
    using Pelsara.LaneRacers.Snapshots.Camera;
    using Pelsara.Framework.Enums;

    public class SnapshotSettings : MonoBehaviour
    {
        /// <summary>
        /// When the array is null or empty, the getter stores a single default entry in the field,
        /// with the Default ID and unit scale. The other methods read the field directly, so they
        /// see that entry only after this getter has run.
        /// </summary>
        public CameraLocationPositionSettings[] DefinedSettings
        {
            get
            {
                if (definedSettings == null || definedSettings.Length == 0)
                {
                    definedSettings = new CameraLocationPositionSettings[1];
                    definedSettings[0] = new CameraLocationPositionSettings();
                    definedSettings[0].cameraID = SnapshotCameraLocationID.Default;
                    definedSettings[0].localScale = Vector3.one;
                }
                return definedSettings;
            }
        }

        [SerializeField]
        private CameraLocationPositionSettings[] definedSettings;

        /// <summary>
        /// Returns the first entry whose ID matches, or null when none does.
        /// </summary>
        public CameraLocationPositionSettings GetForCameraId(SnapshotCameraLocationID targetCameraLocationId)
        {
            return definedSettings.FirstOrDefault(positionSettings => positionSettings.cameraID == targetCameraLocationId);
        }

        public void ApplySettings(SnapshotCameraLocationID targetCameraLocationId)
        {
            CameraLocationPositionSettings positionSettings = definedSettings.FirstOrDefault(settings => settings.cameraID == targetCameraLocationId);

            // With no entry for the ID, the object gets an identity local transform.
            if (positionSettings == null)
            {
                transform.localPosition = new Vector3(0, 0, 0);
                transform.localScale = new Vector3(1, 1, 1);
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                // A pose animation is played and sampled at once, so the pose is in place before
                // the transform is set.
                if (positionSettings.poseAnimation != null)
                {
                    positionSettings.poseAnimation.Play();
                    positionSettings.poseAnimation.Sample();
                }
                transform.localPosition = positionSettings.localPosition;
                transform.localScale = positionSettings.localScale;
                transform.localEulerAngles = positionSettings.localEulerAngles;
            }
        }

        /// <summary>
        /// With no entry for the ID, this object's transform is reset, and the shadows and
        /// container are left untouched. With an entry, the object container is posed rather than
        /// this transform.
        /// </summary>
        public void ApplySettings(SnapshotCameraLocationID targetCameraLocationId, AspectCamera snapshotCamera, GameObject targetGameObject, SnapshotCameraPositionComponent snapshotCameraPositionComponent)
        {
            CameraLocationPositionSettings positionSettings = definedSettings.FirstOrDefault(settings => settings.cameraID == targetCameraLocationId);

            if (positionSettings == null)
            {
                transform.localPosition = new Vector3(0, 0, 0);
                transform.localScale = new Vector3(1, 1, 1);
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                if (positionSettings.poseAnimation != null)
                {
                    positionSettings.poseAnimation.Play();
                    positionSettings.poseAnimation.Sample();
                }

                // Exactly one of the two shadow objects is shown for Rendered or Blob, and both
                // are hidden for None. Any other value leaves them as they were.
                switch(positionSettings.shadowType)
                {
                    case ShadowType.None:
                        if (snapshotCameraPositionComponent.blobShadow != null)
                        {
                            snapshotCameraPositionComponent.blobShadow.gameObject.SetActive(false);
                        }
                        if (snapshotCameraPositionComponent.renderedShadow != null)
                        {
                            snapshotCameraPositionComponent.renderedShadow.gameObject.SetActive(false);
                        }
                        break;

                    // Each case skips a blob or rendered shadow object that is not present.
                    case ShadowType.Rendered:
                        if (snapshotCameraPositionComponent.blobShadow != null)
                        {
                            snapshotCameraPositionComponent.blobShadow.gameObject.SetActive(false);
                        }
                        if (snapshotCameraPositionComponent.renderedShadow != null)
                        {
                            snapshotCameraPositionComponent.renderedShadow.gameObject.SetActive(true);
                        }
                        break;

                    case ShadowType.Blob:
                        if (snapshotCameraPositionComponent.blobShadow != null)
                        {
                            snapshotCameraPositionComponent.blobShadow.gameObject.SetActive(true);
                        }
                        if (snapshotCameraPositionComponent.renderedShadow != null)
                        {
                            snapshotCameraPositionComponent.renderedShadow.gameObject.SetActive(false);
                        }
                        break;
                }

                // Offsets are applied along local forward. For example, shadowVerticalOffset 0.2
                // gives a localPosition of (0, 0, 0.2), and shadowSizeOffset 1.5 scales the blob
                // to (1.5, 1.5, 1.5). The rendered shadow is moved but not scaled.
                if (snapshotCameraPositionComponent.blobShadow != null)
                {
                    snapshotCameraPositionComponent.blobShadow.gameObject.transform.localPosition = Vector3.forward * positionSettings.shadowVerticalOffset;
                    snapshotCameraPositionComponent.blobShadow.gameObject.transform.localScale = Vector3.one * positionSettings.shadowSizeOffset;
                }
                
                if (snapshotCameraPositionComponent.renderedShadow != null)
                {
                    snapshotCameraPositionComponent.renderedShadow.gameObject.transform.localPosition = Vector3.forward * positionSettings.shadowVerticalOffset;
                }

                if (snapshotCameraPositionComponent.shadowCamera != null)
                {
                    snapshotCameraPositionComponent.shadowCamera.gameObject.transform.localPosition = Vector3.forward * positionSettings.shadowCameraVerticalOffset;
                }

                // The location component's object container gets the pose stored for this ID.
                snapshotCameraPositionComponent.ObjectPivot.ObjectContainer.transform.localPosition = positionSettings.localPosition;
                snapshotCameraPositionComponent.ObjectPivot.ObjectContainer.transform.localScale = positionSettings.localScale;
                snapshotCameraPositionComponent.ObjectPivot.ObjectContainer.transform.localEulerAngles = positionSettings.localEulerAngles;
            }
        }

        /// <summary>
        /// A null array first becomes empty. An ID already present returns with no change.
        /// Otherwise a new array, one element longer, replaces the old one with the bare entry at
        /// the end.
        /// </summary>
        public void AddSettings(SnapshotCameraLocationID cameraLocationId)
        {
            if (definedSettings == null)
            {
                definedSettings = new CameraLocationPositionSettings[0];
            }

            CameraLocationPositionSettings foundPositionSettings = definedSettings.FirstOrDefault(settings => settings.cameraID == cameraLocationId);

            if (foundPositionSettings != null)
            {
                return;
            }

            CameraLocationPositionSettings newSettings = new CameraLocationPositionSettings { cameraID = cameraLocationId };
            List<CameraLocationPositionSettings> updatedList = new List<CameraLocationPositionSettings>(definedSettings);
            updatedList.Add(newSettings);
            definedSettings = updatedList.ToArray();
        }
    }
}
