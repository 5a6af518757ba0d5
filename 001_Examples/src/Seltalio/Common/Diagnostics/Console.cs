using System.Collections.Generic;
using UnityEngine;

namespace Seltalio.Common.Diagnostics
{
    /// <summary>
    /// On-screen log console: while show is set, draws the last log messages received while it
    /// was enabled, newest last, with a Close button that clears show.
    /// </summary>
    public class Console : MonoBehaviour
    {
        private const int MAXIMUM_LINES = 100;

        public bool show;

        private readonly List<string> _lines = new List<string>();
        private Vector2 _scrollPosition;

        private void OnEnable()
        {
            Application.logMessageReceived += OnLogMessageReceived;
        }

        private void OnDisable()
        {
            Application.logMessageReceived -= OnLogMessageReceived;
        }

        private void OnLogMessageReceived(string message, string stackTrace, LogType type)
        {
            _lines.Add(type + ": " + message);
            if (_lines.Count > MAXIMUM_LINES)
            {
                _lines.RemoveAt(0);
            }
        }

        private void OnGUI()
        {
            if (!show)
            {
                return;
            }

            if (GUILayout.Button("Close"))
            {
                show = false;
            }

            _scrollPosition = GUILayout.BeginScrollView(_scrollPosition);
            foreach (string line in _lines)
            {
                GUILayout.Label(line);
            }
            GUILayout.EndScrollView();
        }
    }
}
