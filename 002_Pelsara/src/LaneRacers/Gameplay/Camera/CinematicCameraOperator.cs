/*
 * Camera operator that follows two scene objects given through Play. The camera sits at the first
 * object, looks at the second, and takes its up vector from the first object's orientation. The
 * field of view comes from Play or UpdateFieldOfView and is published on each Update.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    public class CinematicCameraOperator : BaseCameraOperator
    {
        private GameObject positionGameobject;
        private GameObject lookAtGameObject;
        private float fieldOfView;

        public void Play(GameObject positionObject, GameObject lookAtObject, float fieldOfView)
        {
            this.positionGameobject = positionObject;
            this.lookAtGameObject = lookAtObject;
            this.fieldOfView = fieldOfView;
        }

        public void UpdateFieldOfView(float fieldOfView)
        {
            this.fieldOfView = fieldOfView;
        }

        public override void Update(float deltaTime)
        {

            // With either object missing, the last published values stay. Before Play is called,
            // they remain at defaults apart from UpVector, which Initialize set to world up.
            if (positionGameobject == null || lookAtGameObject == null)
            {
                base.Update(deltaTime);
                return;
            }

            this.PlacementPosition = positionGameobject.transform.position;
            this.LookAtPosition = lookAtGameObject.transform.position;
            this.FieldOfView = this.fieldOfView;

            this.UpVector = this.positionGameobject.transform.up;

            base.Update(deltaTime);            
        }
    }
}
