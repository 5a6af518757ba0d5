namespace Pelsara.Framework.Routines
{
	/// <summary>
	/// Different routine types
	/// </summary>
	public enum UpdateType
	{
		Normal,
		Fixed,
		EndOfFrame
	}

	/// <summary>
	/// Represents a routine's current state
	/// </summary>
	public interface IRoutineYield
	{
		/// <summary>
		/// Running and Stopped are separate flags, so a routine can be in a state where neither is
		/// true.
		/// </summary>
		bool Running { get; }
		bool Stopped { get; }
		void Stop();
	}
}
