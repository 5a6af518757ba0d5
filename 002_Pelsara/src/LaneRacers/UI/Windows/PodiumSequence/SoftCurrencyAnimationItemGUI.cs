/*
 * A podium step that awards the coins picked up during the race. Setup reads the player vehicle's
 * picked-up coin amount and shows it as text. PrepareForAnimation hides the icon and glow.
 * AnimateInEnumerator scales the icon up, fades the glow in, and adds the amount to saved soft
 * currency, using the icon as the animation source. AnimateOutEnumerator shrinks the icon and
 * fades the glow out again.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.PlayerSaveData;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Pelsara.LaneRacers.Misc;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class SoftCurrencyAnimationItemGUI : BaseAnimationItemGUI
    {
        [Inject] private BasePlayerDataService playerDataService = null;
        [Inject] private RaceController raceController = null;

        [SerializeField] private Image iconImage = null;
        [SerializeField] private TextMeshProUGUI amountText = null;
        [SerializeField] private Image glowEffect = null;

        private int finalCount;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public override void ResetToHidden()
        {
            iconImage.transform.localScale = Vector3.zero;
            glowEffect.SetAlpha(0);
        }

        public override void Setup(bool isCupActive, bool isQualifyingForNextLeague, bool willStartQualifyingForNextLeague, bool isCupCompleted)
        {
            // The amount is read once here, so coins picked up after Setup do not change
            // finalCount.
            finalCount = raceController.PlayerVehicle.RaceController.PickedUpCoins.Amount;
            amountText.text = finalCount.ToString();
        }

        public override void PrepareForAnimation()
        {
            ResetToHidden();
        }

        public override bool StayOnScreen
        {
            get { return true; }
        }

        public override IEnumerator AnimateInEnumerator()
        {
            glowEffect.DOFade(1, .3f);
            iconImage.transform.DOScale(1, .5f).SetEase(Ease.OutBack);
            playerDataService.PlayerData.SoftCurrency.AnimatedAddAmount(finalCount, iconImage.gameObject);

            // Ends immediately without waiting for the tweens, so the sequence can move on while
            // the scale and fade are still playing.
            yield break;
        }

        public override IEnumerator AnimateOutEnumerator()
        {
            glowEffect.DOFade(0, .3f);
            iconImage.transform.DOScale(0, .5f).SetEase(Ease.OutBack);

            yield break;
        }
    }
}
