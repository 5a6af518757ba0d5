/*
 * Scene singleton that owns a SnapshotRenderer template and hands out pooled copies of it.
 * Renderer returns a shared default copy in play mode and the template itself otherwise. Awake
 * hides the template and delays RegisterInstance until every camera location ID has reported
 * available. Release closes any open stream before despawning.
 */
using Pelsara.LaneRacers.Snapshots.Camera;
using UnityEngine;
using Pelsara.Pooling;

namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
    public sealed class SnapshotSystem : General.SingletonBehaviour<SnapshotSystem>
    {
        [SerializeField]
        private SnapshotRenderer template;

        public static ISingletonSnapshotRenderer Renderer
        {
            get
            {
                return SnapshotSystem.Instance.GetRenderer();
            }
        }
        private SnapshotRenderer defaultRenderer;
        /// <summary>
        /// The default copy is acquired on first use in play mode and then reused by every caller
        /// of Renderer.
        /// </summary>
        private SnapshotRenderer GetRenderer()
        {
            if (!Application.isPlaying)
            {
                return template;
            }
            if (defaultRenderer == null)
            {
                defaultRenderer = (SnapshotRenderer)Acquire();
            }
            return defaultRenderer;
        }

        protected override void Awake()
        {
            // The template is deactivated. It serves as the pool source for Acquire and as the
            // renderer outside play mode.
            template.gameObject.SetActive(false);

            WaitForAllCameraLocations();
        }

        /// <summary>
        /// Each callback marks its own slot and scans all the flags, so RegisterInstance runs only
        /// once every slot is true. For example, with three locations it runs when the last of the
        /// three reports, in any order. With no IDs, no callback is set up.
        /// </summary>
        private void WaitForAllCameraLocations()
        {
            int referenceCount = SnapshotCameraLocationID.Values.Count;
            bool[] readyValues = new bool[referenceCount];

            for (int i = 0; i < SnapshotCameraLocationID.Values.Count; ++i)
            {
                SnapshotCameraLocationID cameraLocation = SnapshotCameraLocationID.Values[i];
                // The loop variable is copied so each callback sets its own slot.
                int index = i;
                cameraLocation.WaitForAvailable(() =>
                {
                    readyValues[index] = true;
                    for (int j = 0; j < readyValues.Length; ++j)
                    {
                        if (!readyValues[j])
                        {
                            return;
                        }
                    }

                    RegisterInstance();
                });
            }
        }

        public static IRendererInstance Acquire()
        {
            // Each call spawns a pooled renderer parented under the system's transform.
            SnapshotRenderer renderer = SimplePool.Spawn(SnapshotSystem.Instance.template, SnapshotSystem.Instance.transform);
            return renderer;
        }

        public static void Release(IRendererInstance renderer)
        {
            // A streaming renderer is closed through the IRendererInstance teardown before it goes
            // back to the pool.
            if (renderer.IsStreaming)
            {
                renderer.CloseStream();
            }

            SimplePool.Despawn((SnapshotRenderer)renderer);
        }
    }
}
