/*
 * Custom action asset that, when invoked, marks its configured tutorial as complete through the
 * TutorialService reached via the service reference.
 */
using UnityEngine;
using Pelsara.Framework.Core.ServiceLocator;
using Scripts.Utility;

namespace Pelsara.LaneRacers.Tutorials.CustomAction {

    [CreateAssetMenu(menuName = "CustomActions/CompleteTutorial", fileName = "CompleteTutorial")]
    public class CompleteTutorial : Scripts.Utility.CustomAction {

        [SerializeField]
        private TutorialId id;

        private ServiceReference<TutorialService> tutorialServiceReference = new ServiceReference<TutorialService>();

        public override void Invoke() {
            tutorialServiceReference.Reference.CompleteTutorial(id);
        }
    }
}
