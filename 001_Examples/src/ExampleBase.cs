/*
 * A small base class for the example scenes, built on MonoBehaviour. Subclasses register text
 * labels and buttons, and OnGUI draws them every frame as full-width rows. The labels come first
 * and the buttons follow, and each row gets an equal share of the scaled screen height.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Seltalio.Common.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExampleBase : MonoBehaviour {
    /// <summary>
    /// Parallel to _buttonActions, so the label and the action at the same index belong to one
    /// button.
    /// </summary>
    private readonly List<string> _buttonLabels = new List<string>();
    private readonly List<Action> _buttonActions = new List<Action>();

    /// <summary>
    /// Each function is called on every OnGUI pass, so a label always shows the current value.
    /// </summary>
    private readonly List<Func<string>> _labelFuncs = new List<Func<string>>();

    protected void AddButton(string label, Action clickAction) {
        _buttonLabels.Add(label);
        _buttonActions.Add(clickAction);
    }

    protected void AddLabel(Func<string> textFunc) {
        _labelFuncs.Add(textFunc);
    }

    protected void AddBackButton() {
        AddButton("Back", () => SceneManager.LoadScene(0));
    }

    [UsedImplicitly]
    private void OnGUI() {
        float scale = GUIUtil.ScaleGUI();

        int y = 0;
        // For example, with Screen.height 1000, scale 2 and three items, 500 / 3 = 166.67 is
        // truncated to 166.
        int itemHeight = (int)(Screen.height / scale / (_buttonActions.Count + _labelFuncs.Count));

        foreach(Func<string> labelFunc in _labelFuncs) {
            GUI.Label(new Rect(0, y, Screen.width / scale, itemHeight), labelFunc());
            y += itemHeight;
        }

        for(int i = 0; i < _buttonLabels.Count; i++) {
            if(GUI.Button(new Rect(0, y, Screen.width / scale, itemHeight), _buttonLabels[i])) {
                _buttonActions[i]();
            }
            y += itemHeight;
        }
    }
}
