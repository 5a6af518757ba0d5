/*
 * Modes for whether a window enters navigation history: Normal, IgnoreInLayer or Ignore.
 */
namespace Pelsara.Framework.UserInterface
{
	public enum HistoryMode
	{
		Normal,
		IgnoreInLayer,
		Ignore
	}
}
