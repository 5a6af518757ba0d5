// Stand-in for the DOTween plug-in (DG.Tweening): Tween, Tweener and Sequence, a small tween engine
// that DOTween's hidden manager plays on the engine's updates.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A timed animation that plays from its creation: it waits its delay, takes its start values,
    /// runs its loops (one by default) calling OnUpdate on every update, then calls OnComplete and
    /// is killed unless SetAutoKill(false) was set. A tween put into a Sequence is played by the
    /// sequence instead of the manager.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal UpdateType updateType;
        internal bool ignoreTimeScale;
        internal bool autoKill = true;
        internal bool speedBased;
        internal Action onUpdate;
        internal Action onComplete;
        internal Sequence parent;

        internal bool active = true;
        internal bool playing = true;
        internal bool complete;
        private bool started;
        private float waited;
        private float position;
        private int completedLoops;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        #region Control

        /// <summary>
        /// With complete true the tween first jumps to its end, calling OnComplete.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            Deactivate();
        }

        /// <summary>
        /// Jumps to the end of the last loop, setting the end values and calling OnUpdate and
        /// OnComplete once. Does nothing for infinite loops or a tween inside a sequence.
        /// </summary>
        public void Complete()
        {
            if (active && !complete && loops >= 0 && parent == null)
            {
                Tick(float.MaxValue);
            }
        }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        /// <summary>
        /// Puts the start values back and plays again from the start, delay included. Works from
        /// inside the tween's own OnComplete, which then does not kill it.
        /// </summary>
        public void Restart()
        {
            if (active)
            {
                Reset();
                playing = true;
            }
        }

        public bool IsActive()
        {
            return active;
        }

        public bool IsComplete()
        {
            return complete;
        }

        public bool IsPlaying()
        {
            return active && playing && !complete;
        }

        /// <summary>
        /// For a coroutine's yield: ends when the tween completes or is killed.
        /// </summary>
        public IEnumerator WaitForCompletion()
        {
            while (active && !complete)
            {
                yield return null;
            }
        }

        #endregion
        #region Playing

        /// <summary>
        /// Moves the tween on by deltaTime: the delay first, then the loops.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            if (waited < delay)
            {
                waited += deltaTime;
                if (waited < delay)
                {
                    return;
                }
                deltaTime = waited - delay;
            }
            if (!started)
            {
                started = true;
                Begin();
            }

            // A hundred-thousandth of a second short counts as the end, so summed frame times do
            // not add an update.
            position += deltaTime;
            bool done = false;
            while (position + 0.00001f >= duration)
            {
                Render(duration);
                if ((++completedLoops >= loops && loops >= 0) || duration <= 0.00001f)
                {
                    done = true;
                    break;
                }
                position = Mathf.Max(0f, position - duration);
                Rewind();
            }
            if (!done)
            {
                Render(position);
            }
            complete = done;

            if (onUpdate != null)
            {
                onUpdate();
            }
            if (done)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                if (complete && autoKill && parent == null)
                {
                    Kill();
                }
            }
        }

        /// <summary>
        /// Back to the start of the first loop, with the start values set again.
        /// </summary>
        internal void Reset()
        {
            waited = 0f;
            position = 0f;
            completedLoops = 0;
            complete = false;
            if (started)
            {
                Rewind();
            }
        }

        internal virtual void Deactivate()
        {
            active = false;
            playing = false;
        }

        /// <summary>
        /// Called once, when the delay is over: takes the start values.
        /// </summary>
        internal virtual void Begin()
        {
        }

        /// <summary>
        /// Shows the state at this time into the current loop.
        /// </summary>
        internal abstract void Render(float time);

        /// <summary>
        /// Shows the start state again for a new loop.
        /// </summary>
        internal abstract void Rewind();

        #endregion
    }

    /// <summary>
    /// A tween of one value, eased from its start to its end value.
    /// </summary>
    public sealed class Tweener : Tween
    {
        private const float BackOvershoot = 1.70158f;

        private readonly Func<Action<float>> setup;
        private readonly Func<float> distance;
        private Action<float> apply;

        /// <summary>
        /// setup takes the start value when the tween begins and returns the setter for an eased
        /// progress (0 = start, 1 = end). distance measures the way for SetSpeedBased.
        /// </summary>
        internal Tweener(object target, float duration, Func<Action<float>> setup, Func<float> distance = null)
            : base(target, duration)
        {
            this.setup = setup;
            this.distance = distance;
        }

        internal override void Begin()
        {
            // Inside a sequence the duration stays as given, since the sequence's timeline was
            // laid out with it.
            if (speedBased && parent == null && distance != null && duration > 0f)
            {
                duration = distance() / duration;
            }
            apply = setup();
        }

        internal override void Render(float time)
        {
            apply(Evaluate(ease, duration > 0f ? time / duration : 1f));
        }

        internal override void Rewind()
        {
            Render(0f);
        }

        /// <summary>
        /// The eases after Linear come in threes (In, Out, InOut) per curve. Out is the In curve
        /// mirrored; InOut runs In over the first half and Out over the second.
        /// </summary>
        private static float Evaluate(Ease ease, float time)
        {
            if (ease <= Ease.Linear)
            {
                return time;
            }
            int curve = (ease - Ease.InSine) / 3;
            switch ((ease - Ease.InSine) % 3)
            {
                case 0:
                    return EaseIn(curve, time);
                case 1:
                    return 1f - EaseIn(curve, 1f - time);
                default:
                    return time < 0.5f ? EaseIn(curve, time * 2f) / 2f : 1f - EaseIn(curve, 2f - time * 2f) / 2f;
            }
        }

        /// <summary>
        /// The In form of each curve, in the order of the Ease values: Sine, Quad, Cubic, Quart,
        /// Quint, Expo, Circ, Elastic, Back, Bounce.
        /// </summary>
        private static float EaseIn(int curve, float t)
        {
            switch (curve)
            {
                case 0:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case 1:
                case 2:
                case 3:
                case 4:
                    return Mathf.Pow(t, curve + 1);
                case 5:
                    return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case 6:
                    return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
                case 7:
                    return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * Mathf.PI / 3f));
                case 8:
                    return (BackOvershoot + 1f) * t * t * t - BackOvershoot * t * t;
                default:
                    return 1f - OutBounce(1f - t);
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    /// <summary>
    /// A timeline of tweens, callbacks and intervals, played as one tween. A nested tween's delay
    /// counts as part of its length. SetEase has no effect on a sequence.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Item> items = new List<Item>();
        private float lastInsertTime;
        private float previousTime = -1f;

        internal Sequence() : base(null, 0f)
        {
        }

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        /// <summary>
        /// Starts the tween together with the item added last.
        /// </summary>
        public Sequence Join(Tween tween)
        {
            return Insert(lastInsertTime, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            tween.parent = this;
            tween.loops = Mathf.Max(tween.loops, 1);
            Item item = new Item { time = atPosition, tween = tween, length = tween.delay + tween.duration * tween.loops };
            Add(item);
            duration = Mathf.Max(duration, atPosition + item.length);
            return this;
        }

        public Sequence AppendCallback(Action callback)
        {
            Add(new Item { time = duration, callback = callback });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        /// <summary>
        /// Keeps the items ordered by start time, so later starters on the same value win.
        /// </summary>
        private void Add(Item item)
        {
            int index = items.FindIndex(other => other.time > item.time);
            items.Insert(index < 0 ? items.Count : index, item);
            lastInsertTime = item.time;
        }

        internal override void Render(float time)
        {
            bool end = time >= duration;
            for (int i = 0; i < items.Count && active; i++)
            {
                Item item = items[i];
                if (item.tween == null)
                {
                    if (previousTime < item.time && item.time <= time + 0.00001f)
                    {
                        item.callback();
                    }
                }
                else if (time >= item.time && !item.tween.complete)
                {
                    float local = time - item.time;
                    item.tween.Tick(local >= item.length || end ? float.MaxValue : local - item.played);
                    item.played = local;
                }
            }
            previousTime = time;
        }

        internal override void Rewind()
        {
            previousTime = -1f;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].tween != null)
                {
                    items[i].played = 0f;
                    items[i].tween.Reset();
                }
            }
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (Item item in items)
            {
                if (item.tween != null)
                {
                    item.tween.Deactivate();
                }
            }
        }

        private class Item
        {
            public float time;
            public float length;
            public float played;
            public Tween tween;
            public Action callback;
        }
    }
}
