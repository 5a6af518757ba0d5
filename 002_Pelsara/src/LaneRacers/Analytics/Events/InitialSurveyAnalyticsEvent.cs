/*
 * Fills a survey record at construction from saved player data: a gender value inferred from the
 * selected character, the stored age, and the user locale reported as the country.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public class InitialSurveyAnalyticsEvent : BaseAnalyticsEvent
    {
        const string EVENT_ID = "InitialSurveyEvent";

        public InitialSurveyAnalyticsEvent()
        {

            // Male is reported only when the selected character equals CharacterConfig.Daniel. Any
            // other character, including an unset one, reports Female, and either is written as
            // the enum name string.
            SetParamenterValue(ParametersID.GENDER, (playerDataService.Reference.PlayerData.SelectedCharacter == CharacterConfig.Daniel)? AnalyticsGender.Male.ToString(): AnalyticsGender.Female.ToString());
            SetParamenterValue(ParametersID.AGE, playerDataService.Reference.PlayerData.Age);
            SetParamenterValue(ParametersID.COUNTRY, playerDataService.Reference.PlayerData.UserLocale);

        }

        public override AnalyticsProviderType TrackProviders
        {
            get
            {
                return AnalyticsProviderType.Seltalio;
            }
        }

        public override string EventID
        {
            get
            {
                return EVENT_ID;
            }
        }

        class ParametersID
        {
            public const string GENDER = "Gender";
            public const string AGE = "Age";
            public const string COUNTRY = "Country";
        }

    }
}
