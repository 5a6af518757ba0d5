/*
 * Spreads snapshot texture loads over frames, starting no new load once a frame's measured load
 * time reaches frameBudgetMilliseconds. LoadObject returns a cached texture when it can. When a
 * cache is given, it merges repeated requests for one object into a single pending callback list.
 * It then loads at once or hands the texture to Load. Load queues the item and starts a coroutine
 * that waits until TryNow has dequeued and loaded it, then runs the completion callback. TryNow
 * runs both from Update and from each waiting coroutine, and the budget counter resets on the
 * first call of each new frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelsara.LaneRacers;
using Pelsara.LaneRacers.Snapshots.Camera;
using Pelsara.LaneRacers.Snapshots.Snapshots;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading
{
    public class ThrottleLoaderService : MonoBehaviour
    {
        /// <summary>
        /// Items waiting to load; LoadInternal polls membership, and since TryNow loads an item
        /// right after dequeuing it, absence means the load has run.
        /// </summary>
        private Queue<ILoadable> loadableQueue = new Queue<ILoadable>();

        private readonly bool Debugging = false;

        /// <summary>
        /// Must be above zero for anything to be dequeued, because TryNow compares usage, starting
        /// at 0, with it.
        /// </summary>
        [SerializeField] private int frameBudgetMilliseconds;
        /// <summary>
        /// Frame number the usage counter belongs to, compared with Time.frameCount to detect a new
        /// frame.
        /// </summary>
        private long currentFrameUsed;
        private long currentFrameUsageMilliseconds;

        /// <summary>
        /// Callbacks waiting on each source object while its snapshot loads; filled only when a
        /// cache is passed, and emptied by AlertListeners.
        /// </summary>
        private Dictionary<GameObject, List<Action<ILoadableTexture>>> pendingRequests = new Dictionary<GameObject, List<Action<ILoadableTexture>>>();

        public void LoadObject(GameObject sourceObjectToRender, SnapshotCameraLocationID snapshotCameraLocationID, bool throttle, SnapshotFixedCache cache, SnapshotSize snapshotSize, SnapshotTexture.GlowConfig glowConfig, Action<ILoadableTexture> action)
        {
            if (cache != null)
            {
                var cachedTexture = cache.TryFetch(sourceObjectToRender);
                if (cachedTexture != null)
                {
                    action(cachedTexture);
                    return;
                }
            }


            if (cache != null)
            {
                // A load for this object is already pending, so this caller just joins its
                // callback list instead of starting a second load.
                if (pendingRequests.ContainsKey(sourceObjectToRender))
                {
                    pendingRequests[sourceObjectToRender].Add(action);
                    return;
                }

                // The first caller's callback also waits in the list, so with a cache it is
                // invoked through AlertListeners after the texture is stored, never directly.
                var firstRequestActions = new List<Action<ILoadableTexture>>();
                firstRequestActions.Add(action);
                pendingRequests[sourceObjectToRender] = firstRequestActions;
            }

            ILoadableTexture toReturn = new SnapshotTexture(sourceObjectToRender, snapshotCameraLocationID, snapshotSize, true, glowConfig);
            if (throttle)
            {
                // Runs after TryNow has loaded the texture. With a cache, AlertListeners delivers
                // it to every waiting caller, including this one. Without a cache, the action is
                // called directly.
                Load(toReturn, () =>
                {
                    if (cache != null)
                    {
                        cache.Store(sourceObjectToRender, toReturn, null);
                    }
                    else if(action != null)
                    {
                        action(toReturn);
                    }

                    AlertListeners(sourceObjectToRender, toReturn);
                });
            }
            else
            {
                // Loads synchronously in this call, outside the queue and the frame budget.
                Loader.Load(toReturn);

                if (cache != null)
                {
                    cache.Store(sourceObjectToRender, toReturn, null);
                    AlertListeners(sourceObjectToRender, toReturn);
                }
                else if (action != null)
                {
                    action(toReturn);
                }
            }
        }

        /// <summary>
        /// Calls each non-null callback queued for the object with the loaded texture, then drops
        /// the entry so the object's next request is handled from scratch.
        /// </summary>
        private void AlertListeners(GameObject sourceObjectToRender, ILoadableTexture toReturn)
        {
            if (pendingRequests.ContainsKey(sourceObjectToRender))
            {
                var requests = pendingRequests[sourceObjectToRender];
                for (int i = 0; i < requests.Count; i++)
                {
                    var request = requests[i];
                    if (request != null)
                    {
                        request(toReturn);
                    }
                }

                pendingRequests.Remove(sourceObjectToRender);
            }
        }

        /// <summary>
        /// The coroutine yields after each TryNow, so complete runs no earlier than the next frame,
        /// even when the item loads during this call.
        /// </summary>
        public void Load(ILoadable loadable, Action complete)
        {
            loadableQueue.Enqueue(loadable);
            StartCoroutine(LoadInternal(loadable, complete));
        }

        IEnumerator LoadInternal(ILoadable loadable, Action complete)
        {
            while (loadableQueue.Contains(loadable))
            {
                TryNow();
                yield return null;
            }

            if (complete != null)
            {
                complete();
            }
        }

        private void Update()
        {
            TryNow();
        }

        /// <summary>
        /// Loads queued items in FIFO order while usage is under budget. The check comes before
        /// each load, so the last load can run past the budget. Example: budget 5 with loads of 3
        /// and 4 ms runs both (0&lt;5, 3&lt;5) for a usage of 7, and later calls in the same frame
        /// load nothing.
        /// </summary>
        private void TryNow()
        {
            var currentFrame = UnityEngine.Time.frameCount;
            if (currentFrame != currentFrameUsed)
            {
                currentFrameUsed = currentFrame;
                currentFrameUsageMilliseconds = 0;
            }

            while (currentFrameUsageMilliseconds < frameBudgetMilliseconds && loadableQueue.Count > 0)
            {
                // Whole milliseconds from DateTime ticks, so a load finishing within one
                // millisecond tick can add 0 to usage.
                var currentMillis = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                var loadable = loadableQueue.Dequeue();
                Loader.Load(loadable);
                var resultMillis = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                var millisUsed = resultMillis - currentMillis;

                if (Debugging)
                {
                    Debug.LogError("finished loading in " + millisUsed + " millis on frame " + currentFrame + "     currentMillis = " + currentMillis + "    resultMillis = " + resultMillis);
                }
                currentFrameUsageMilliseconds += millisUsed;
            }
        }
    }
}
