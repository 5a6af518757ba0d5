/*
 * Holds an attachment at fixed local offsets from its parent, reapplying them every frame, edit
 * mode included, so inspector changes show at once.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    [ExecuteInEditMode]
    public class CharacterAttachment : MonoBehaviour
    {
        [SerializeField] private Vector3 positionOffset;
        [SerializeField] private Vector3 rotationOffset;

        public void Apply()
        {
            transform.localPosition = positionOffset;
            transform.localEulerAngles = rotationOffset;
        }

        void Update()
        {
            Apply();
        }
    }
}
