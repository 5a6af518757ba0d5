namespace Pelsara.Framework.Time
{
	/// <summary>
	/// The time a timed routine has run. CurrentTime goes from 0 up to the duration and stops
	/// there, so the last tick sees exactly the duration.
	/// </summary>
	public class Timer
	{
		private readonly float duration;

		public Timer(float duration)
		{
			this.duration = duration;
		}

		public float CurrentTime { get; private set; }

		/// <summary>
		/// CurrentTime as a fraction of the duration, from 0 to 1; a zero duration counts as done.
		/// </summary>
		public float NormalizedTime
		{
			get { return duration > 0f ? CurrentTime / duration : 1f; }
		}

		internal bool Done
		{
			get { return CurrentTime >= duration; }
		}

		/// <summary>
		/// A hundred-thousandth of a second short counts as the end, so summed frame times do not
		/// add a tick.
		/// </summary>
		internal void Advance(float deltaTime)
		{
			CurrentTime = CurrentTime + deltaTime + 0.00001f >= duration ? duration : CurrentTime + deltaTime;
		}
	}
}
