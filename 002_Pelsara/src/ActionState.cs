/*
 * Two-value status for an action: still running or finished.
 */
using UnityEngine;

public enum ActionState
{
        RUNNING,
        FINISHED
}
