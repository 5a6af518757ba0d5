/*
 * Holds the inspector-set pad count and builds a BoostActivationChallenge from it for the given
 * cup record.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame.Cups;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
	public class BoostActivationChallengeConfig : ChallengeConfig
	{
		[SerializeField]
		int activationAmount;
		
		public override Challenge GetChallenge(ICupChallengeConfigRecord config)
		{			
			return new BoostActivationChallenge(config, activationAmount);
		}
	}
}
