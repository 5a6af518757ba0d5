/*
 * Reports every tutorial id as active except BeerCupRequirement, for which IsActive returns false.
 */
namespace Pelsara.LaneRacers.Tutorials
{
    public static class TutorialIdExtensions
    {
        public static bool IsActive(this TutorialId tutorialId)
        {
            switch (tutorialId)
            {
                case TutorialId.BeerCupRequirement:
                    return false;
            }

            return true;
        }
    }
}
