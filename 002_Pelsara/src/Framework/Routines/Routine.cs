using System;
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Time;
using UnityEngine;

namespace Pelsara.Framework.Routines
{
	/// <summary>
	/// Work spread over frames without a MonoBehaviour of the caller's own: a coroutine, a delayed
	/// call, or a callback on every normal, fixed or end-of-frame update. All routines run on one
	/// hidden driver object. A routine given an owner stops when the owner is destroyed or
	/// deactivated, as a coroutine on that owner would. A routine can be yielded from a coroutine
	/// or from another routine, which then waits until it has ended.
	/// </summary>
	public class Routine : IRoutineYield, IEnumerator
	{
		private static RoutineDriver driver;

		private readonly Component owner;
		private readonly bool hasOwner;
		private readonly UpdateType updateType;
		private readonly bool ignoreTimeScale;
		private readonly int startFrame;

		/// <summary>
		/// Called with the tick's delta time; returns false once the routine's work is done.
		/// </summary>
		private readonly Func<float, bool> tick;
		private readonly Action onComplete;

		private Routine(Component owner, UpdateType updateType, bool ignoreTimeScale, Func<float, bool> tick, Action onComplete)
		{
			this.owner = owner;
			this.hasOwner = !ReferenceEquals(owner, null);
			this.updateType = updateType;
			this.ignoreTimeScale = ignoreTimeScale;
			this.tick = tick;
			this.onComplete = onComplete;
			this.startFrame = UnityEngine.Time.frameCount;
			Running = true;
		}

		public bool Running { get; private set; }

		public bool Stopped { get; private set; }

		/// <summary>
		/// True once the routine has finished or was stopped.
		/// </summary>
		public bool Ended
		{
			get { return !Running; }
		}

		/// <summary>
		/// Stopping an ended routine does nothing; a stopped routine never calls its completion
		/// callback.
		/// </summary>
		public void Stop()
		{
			if (Running)
			{
				Running = false;
				Stopped = true;
			}
		}

		#region Starting

		/// <summary>
		/// Runs the enumerator as a coroutine, up to its first yield at once. Nested enumerators it
		/// yields run inside the routine, so stopping it stops them too.
		/// </summary>
		public static Routine Start(IEnumerator enumerator, Component owner = null)
		{
			Routine routine = new Routine(owner, UpdateType.Normal, false, null, null);
			GetDriver().StartCoroutine(routine.Run(enumerator));
			return routine;
		}

		public static Routine WaitForSeconds(float seconds, Action callback)
		{
			return UpdateSeconds(null, seconds, false, UpdateType.Normal, null, callback);
		}

		public static Routine WaitForSeconds(float seconds, bool ignoreTimeScale, Action callback)
		{
			return UpdateSeconds(null, seconds, ignoreTimeScale, UpdateType.Normal, null, callback);
		}

		public static Routine WaitForSeconds(Component owner, float seconds, Action callback)
		{
			return UpdateSeconds(owner, seconds, false, UpdateType.Normal, null, callback);
		}

		/// <summary>
		/// A wait of one frame calls back in the next frame's update.
		/// </summary>
		public static Routine WaitForNumberOfFrames(int frames, Action callback)
		{
			int framesLeft = frames;
			return Add(new Routine(null, UpdateType.Normal, false, deltaTime => --framesLeft > 0, callback));
		}

		/// <summary>
		/// Calls onUpdate on every update of the given type until the routine is stopped.
		/// </summary>
		public static Routine Update(UpdateType updateType, Action onUpdate)
		{
			return Add(new Routine(null, updateType, false, deltaTime =>
			{
				onUpdate();
				return true;
			}, null));
		}

		/// <summary>
		/// Calls onUpdate on every normal update with the timer, then onComplete once the time has
		/// run out. The last onUpdate sees the timer at exactly the duration.
		/// </summary>
		public static Routine UpdateSeconds(float seconds, Action<Timer> onUpdate, Action onComplete = null)
		{
			return UpdateSeconds(null, seconds, false, UpdateType.Normal, onUpdate, onComplete);
		}

		public static Routine UpdateSeconds(float seconds, bool ignoreTimeScale, UpdateType updateType, Action<Timer> onUpdate, Action onComplete)
		{
			return UpdateSeconds(null, seconds, ignoreTimeScale, updateType, onUpdate, onComplete);
		}

		private static Routine UpdateSeconds(Component owner, float seconds, bool ignoreTimeScale, UpdateType updateType, Action<Timer> onUpdate, Action onComplete)
		{
			Timer timer = new Timer(seconds);
			return Add(new Routine(owner, updateType, ignoreTimeScale, deltaTime =>
			{
				timer.Advance(deltaTime);
				if (onUpdate != null)
				{
					onUpdate(timer);
				}
				return !timer.Done;
			}, onComplete));
		}

		private static Routine Add(Routine routine)
		{
			GetDriver().routines.Add(routine);
			return routine;
		}

		private static RoutineDriver GetDriver()
		{
			if (driver == null)
			{
				GameObject driverObject = new GameObject("Routines");
				UnityEngine.Object.DontDestroyOnLoad(driverObject);
				driver = driverObject.AddComponent<RoutineDriver>();
				driver.StartCoroutine(driver.EndOfFrameLoop());
			}
			return driver;
		}

		#endregion
		#region Running

		private bool OwnerLost
		{
			get { return hasOwner && (owner == null || !owner.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Steps the enumerator and the enumerators it yields itself; engine yield instructions go
		/// to the driver's coroutine. Checks for Stop and a lost owner before every step.
		/// </summary>
		private IEnumerator Run(IEnumerator enumerator)
		{
			Stack<IEnumerator> stack = new Stack<IEnumerator>();
			stack.Push(enumerator);
			while (stack.Count > 0)
			{
				if (OwnerLost)
				{
					Stop();
				}
				if (!Running)
				{
					yield break;
				}

				IEnumerator current = stack.Peek();
				if (!current.MoveNext())
				{
					stack.Pop();
					continue;
				}

				IEnumerator nested = current.Current as IEnumerator;
				if (nested != null && !(nested is YieldInstruction))
				{
					stack.Push(nested);
					continue;
				}
				yield return current.Current;
			}
			Running = false;
		}

		private void Tick()
		{
			if (OwnerLost)
			{
				Stop();
				return;
			}
			if (updateType != UpdateType.Fixed && UnityEngine.Time.frameCount == startFrame)
			{
				return;
			}

			float deltaTime = updateType == UpdateType.Fixed ? UnityEngine.Time.fixedDeltaTime
				: ignoreTimeScale ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
			// The tick's own callback may stop the routine, which then does not complete.
			if (!tick(deltaTime) && Running)
			{
				Running = false;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		#endregion
		#region IEnumerator

		bool IEnumerator.MoveNext()
		{
			return Running;
		}

		object IEnumerator.Current
		{
			get { return null; }
		}

		void IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}

		#endregion

		/// <summary>
		/// Ticks the timed routines from the engine's updates. Routines added during a pass wait
		/// for the next one.
		/// </summary>
		private class RoutineDriver : MonoBehaviour
		{
			internal readonly List<Routine> routines = new List<Routine>();

			private void FixedUpdate()
			{
				Tick(UpdateType.Fixed);
			}

			private void Update()
			{
				Tick(UpdateType.Normal);
			}

			internal IEnumerator EndOfFrameLoop()
			{
				WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
				while (true)
				{
					yield return endOfFrame;
					Tick(UpdateType.EndOfFrame);
				}
			}

			private void Tick(UpdateType updateType)
			{
				int count = routines.Count;
				for (int i = 0; i < count; i++)
				{
					Routine routine = routines[i];
					if (routine.updateType == updateType && routine.Running)
					{
						routine.Tick();
					}
				}
				routines.RemoveAll(routine => !routine.Running);
			}
		}
	}
}
