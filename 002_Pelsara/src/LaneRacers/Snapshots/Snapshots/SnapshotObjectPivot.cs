/*
 * Keeps a stack of objects parented under ObjectContainer. Adding an object hides the current top;
 * removing hides and pops the top, then reactivates the next live entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots {

  public class SnapshotObjectPivot : MonoBehaviour {

    [SerializeField]
    public GameObject ObjectContainer;

    private Stack<GameObject> objectStack = new Stack<GameObject>();

    public void AddObject(GameObject gameObject) {
      if (objectStack.Count > 0) {
        var topItem = objectStack.Peek();
        // A destroyed top entry is dropped instead of being deactivated.
        if (topItem == null) {
          objectStack.Pop();
        }
        else {
          topItem.SetActive(false);
        }
      }

      objectStack.Push(gameObject);

      gameObject.transform.SetParent(ObjectContainer.transform, false);
    }

    public void RemoveObject(GameObject gameObject) {
      gameObject.SetActive(false);

      // This pops the top whatever object was passed, so callers must remove objects in the
      // reverse order of adding them.
      objectStack.Pop();

      // Destroyed entries are skipped so that the entry reactivated is a live one.
      while (objectStack.Count > 0) {
        if (objectStack.Peek() == null) {
          objectStack.Pop();
        }
        else {
          break;
        }
      }
      
      if (objectStack.Count > 0) {
        objectStack.Peek().SetActive(true);
      }
    }
  }
}
