/*
 * Base for items animated during the podium sequence. Each subclass resets to hidden, configures
 * itself from the cup-state flags, prepares, and animates in as a coroutine. The default
 * animate-out finishes at once. The pause after hiding and the on-screen flags are exposed to the
 * sequence driving them. The player data service is injected in Awake.
 */
using System.Collections;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
	public abstract class BaseAnimationItemGUI : MonoBehaviour
	{
		[SerializeField] protected float intervalAfterHidden;

		[Inject] protected BasePlayerDataService playerDataService;

		public float IntervalAfterHidden => intervalAfterHidden;

		public abstract bool StayOnScreen { get; }

		public virtual bool NeedToBeDisplayed => true;

		public abstract void ResetToHidden();
		public abstract void Setup(bool isCupActive, bool isQualifyingForNextLeague, bool willStartQualifyingForNextLeague, bool isCupCompleted);
		public abstract void PrepareForAnimation();
		public abstract IEnumerator AnimateInEnumerator();

		public virtual IEnumerator AnimateOutEnumerator()
		{
			yield break;
		}


		#region MonoBehaviour Methods

		private void Awake()
		{
			ServiceInjector.InjectInto(this);
		}

		#endregion
	}
}
