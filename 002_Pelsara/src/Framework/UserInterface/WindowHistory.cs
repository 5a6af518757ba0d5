namespace Pelsara.Framework.UserInterface
{
	using Pelsara.Framework.Enums;
	using System.Collections.Generic;

	/// <summary>
	/// This holds windows in opening order, with the newest last. The list may hold the same window
	/// more than once, but never twice in a row through Push.
	/// </summary>
	public class WindowHistory
	{
		#region Fields

		private List<Window> history = new List<Window>();

		#endregion
		#region Methods

		/// <summary>
		/// Pushes the specified window onto the history.
		/// </summary>
		/// <param name="window">The window to push at the end of the history.</param>
		/// <param name="goBackInHistory">If set to true, this method will remove all windows after the last added instance of this window instead.</param>
		public void Push( Window window, bool goBackInHistory )
		{
			// Prevent the top window in the history from being pushed down for no reason.
			if ( history.Count > 0 && history[ history.Count - 1 ] == window )
			{
				// Pushing the window that is already on top changes nothing, even when going back.
				return;
			}

			// Check if we should remove all the windows after the window to return to.
			if ( goBackInHistory )
			{
				int index = history.LastIndexOf( window );

				if ( index >= 0 )
				{
					// For example, with history A,B,C,D, pushing B with goBackInHistory leaves
					// A,B. The window itself stays as the new top.
					history.RemoveRange( index + 1, history.Count - index - 1 );
					return;
				}
			}

			// This is reached when going back finds no earlier copy, so the window is added as a
			// fresh entry.
			history.Add( window );
		}

		/// <summary>
		/// Removes the last occurrence of the specified window from the history.
		/// </summary>
		public void RemoveLast( Window window )
		{
			// The search runs from the end so that only the newest occurrence is removed and
			// earlier copies are kept.
			for ( int index = history.Count - 1; index >= 0; --index )
			{
				if ( history[ index ] == window )
				{
					history.RemoveAt( index );
					return;
				}
			}
		}

		public Window Peek()
		{
			if ( history.Count == 0 )
			{
				// An empty history returns null rather than throwing.
				return null;
			}

			Window window = history[ history.Count - 1 ];

			return window;
		}

		/// <summary>
		/// This returns windows of the group from newest to oldest with duplicates removed. For
		/// example, A1,B,A2,A1 gives A1,A2. A null group gives an empty list.
		/// </summary>
		public List<Window> PeekGroup( WindowGroup group )
		{
			var temp = new List<Window>();

			if ( group == null )
			{
				return temp;
			}

			for ( int index = history.Count - 1; index >= 0; --index )
			{
				if ( history[ index ].Group == group && !temp.Contains( history[ index ] ) )
				{
					temp.Add( history[ index ] );
				}
			}

			return temp;
		}

		public IList<Window> AsList()
		{
			// This returns the live list, so a caller that edits it changes the history directly.
			return history;
		}

		#endregion
	}
}
