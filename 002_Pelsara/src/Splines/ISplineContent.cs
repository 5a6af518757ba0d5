namespace Pelsara.Splines
{
	/// <summary>
	/// Interface to be used by all components that should "generate content" when the spline is modified
	/// </summary>
	public interface ISplineContent
	{
		/// <summary>
		/// Called to rebuild content after the spline is changed.
		/// </summary>
		void UpdateContent();
	}
}
