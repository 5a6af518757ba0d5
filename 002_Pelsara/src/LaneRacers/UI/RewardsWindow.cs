/*
 * Runs the post-race reward wheel. On show it builds the reward queue, sets up the wheel for the
 * player's finish position and picks which buttons to show from the spin-token balance. A first
 * spin costs one token and plays a token animation before the wheel turns; a second spin can
 * follow by watching an ad. Each finished spin dequeues, processes and reports one reward. After
 * the second spin the window closes itself by clearing the present-reward window and moving the
 * game state machine on. timesSpun is reset on every show and decides which buttons appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Ads;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Events;
using Pelsara.LaneRacers.UI.Rewards;
using Pelsara.Metagame;
using Pelsara.Pooling;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
	public class RewardsWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide, IOnWindowShown
	{
		[Inject] private IWindowService windowService;
		[Inject] private GameStateMachine gameStateMachine;
		[Inject] private RaceController raceController;
		[Inject] private BasePlayerDataService playerDataService;
		[Inject] private TutorialService tutorialService;
		[Inject] private IEventTracker globalDispatcher;
		[Inject] private PlayerLevelService playerLevelService;
		[Inject] private AdsService adsService;
		[Inject] private RewardService rewardService;
		[Inject] private AudioVolumeController audioManager;
		[Inject] private ShopService shopService;
		[Inject] private SpinTokenService spinTokenService;

		[SerializeField] private RewardTable rewardTable;

		[Header("Visuals"), SerializeField] private GameObject spinTokenPrefab;
		[SerializeField] private RectTransform spinTokenStart;
		[SerializeField] private RectTransform spinTokenDestination;
		[SerializeField] private TextMeshProUGUI spinTokenText;
		[SerializeField] private RectTransform spinTokens;
		[SerializeField] private TextMeshProUGUI wheelTypeText;
		[SerializeField] private Pelsara.Localizations.LocalizationKey goldWheelKey;
		[SerializeField] private Pelsara.Localizations.LocalizationKey silverWheelKey;
		[SerializeField] private Pelsara.Localizations.LocalizationKey bronzeWheelKey;
		[SerializeField] private Image rewardSeperator;
		[SerializeField] private Image background;
		[SerializeField] private RewardsWheel rewardsWheelPrefab;
		[SerializeField] private Transform rewardsWheelParent;

		[Header("Buttons"), SerializeField] private Generic.ButtonBehaviour spinButton;
		[SerializeField] private Generic.ButtonBehaviour watchAdButton;
		[SerializeField] private Generic.ButtonBehaviour continueButton;
		[SerializeField] private Button refreshSpinTokensButton;
		
		/// <summary>
		/// Rewards in the order the reward service returned them; the head is the one the wheel
		/// lands on and pays out when a spin completes.
		/// </summary>
		private Queue<Reward> rewardQueue;
		private List<Reward> rewards;

		[Header("Onboarding")]
		[SerializeField] PopupMessage[] RewardsWindowExplanation;
		[SerializeField] PopupMessage[] spinTokenMessages;
		private RewardsWheel rewardsWheel;

		private GameObject spintoken;
		private Sequence spintokenTween;

		/// <summary>
		/// Spins since the window was shown: 0 before any spin, 1 after the token spin and 2 after
		/// the ad spin, which closes the window once its reward is collected.
		/// </summary>
		int timesSpun = 0;

		void Awake()
		{
			// Injection runs first so the services exist before any handler can fire; the wheel is
			// created once per window and parented without keeping its world position, so it
			// follows the parent's layout.
			ServiceInjector.InjectInto(this);

			continueButton.OnClickEvent += OnContinueButtonClick;
			spinButton.OnClickEvent += OnSpinButtonClick;
			watchAdButton.OnClickEvent += OnShowAdButtonClick;
			refreshSpinTokensButton.onClick.AddListener(OnRefreshTokensButtonClick);
			rewardsWheel = Instantiate(rewardsWheelPrefab.gameObject).GetComponent<RewardsWheel>();
			rewardsWheel.transform.SetParent(rewardsWheelParent, false);
		}

		/// <summary>
		/// Fires when the user skips the wheel during a token spin; it despawns the flying token
		/// early and stops listening, so later skips are ignored.
		/// </summary>
		void OnUserSkippedWheel(UserSkippedWheelEvent obj)
		{
			DespawnToken();
			globalDispatcher.Release<UserSkippedWheelEvent>(this);
		}

		void OnDestroy()
		{
			continueButton.OnClickEvent -= OnContinueButtonClick;
			spinButton.OnClickEvent -= OnSpinButtonClick;
			watchAdButton.OnClickEvent -= OnShowAdButtonClick;
			refreshSpinTokensButton.onClick.RemoveAllListeners();
		}

		public void OnWindowShow()
		{
			// The spin animation moves the token counter up 200 units, so it is put back at its
			// anchor on each show.
			spinTokens.anchoredPosition3D = Vector3.zero;
			timesSpun = 0;

			windowService.Close(WindowID.TopBarWindow, false);

			// Balance changes update the counter text while the window is shown; OnWindowHide
			// removes this handler so handlers don't pile up across shows.
			playerDataService.PlayerData.SpinTokens.OnCurrencyChanged += UpdateSpinTokensText;
			SetupButtons();
			SetupWheel();
		}

		bool HasPlayerTokens => playerDataService.PlayerData.SpinTokens.HasAmount(1);

		/// <summary>
		/// Trace: with 0 tokens and no spin, continue and refresh show and spin hides; with 2
		/// tokens and no spin, spin shows and the other two hide; once timesSpun is above 0,
		/// continue shows and spin and refresh hide.
		/// </summary>
		void SetupButtons()
		{
			bool continueActive = !HasPlayerTokens || timesSpun > 0;
			continueButton.gameObject.SetActive(continueActive);

			int spinTokenAmount = playerDataService.PlayerData.SpinTokens.Amount;
			
			spinButton.gameObject.SetActive(spinTokenAmount >= 1 && timesSpun == 0);
			EnableAdButton();
			refreshSpinTokensButton.gameObject.SetActive(
				spinTokenAmount == 0
				&& timesSpun == 0
            );
			
			spinButton.SetHighlightActive(true);
			watchAdButton.SetHighlightActive(true);

			UpdateSpinTokensText(spinTokenAmount);
		}

		public void OnWindowHide()
		{
			playerDataService.PlayerData.SpinTokens.OnCurrencyChanged -= UpdateSpinTokensText;
		}

		string GetLocalizedWheelName()
		{
			// First place gets the gold wheel name and second place silver; every other value,
			// including positions past third, gets bronze.
			int finishPosition = raceController.PlayerVehicle.RaceController.FinishPosition;

			switch (finishPosition)
			{
				case 1:
					return goldWheelKey.Localized;
				case 2:
					return silverWheelKey.Localized;
				default:
					return bronzeWheelKey.Localized;
			}
		}

		void SetupWheel()
		{
			SetupRewards();

			// The separator and background start fully transparent, then the background fades to
			// 0.6 alpha over 0.3s.
			rewardSeperator.gameObject.SetActive(false);
			rewardSeperator.SetAlpha(0);
			background.SetAlpha(0);

			background.DOFade(0.6f, 0.3f);

			wheelTypeText.text = GetLocalizedWheelName();

			rewardsWheel.SetWheelPosition(raceController.PlayerVehicle.RaceController.FinishPosition);
			// The wheel is given the slot of the queue head, which is where the spin will land.
			rewardsWheel.SetRewards(rewards, rewards.IndexOf(rewardQueue.Peek()));
		}

		void OnSpinButtonClick()
		{
			// Both buttons hide so a second spin can't start and the window can't be left while
			// the spin runs.
			spinButton.gameObject.SetActive(false);
			continueButton.gameObject.SetActive(false);
			SpinWithToken();
		}

		void SpinWithToken()
		{
			// The token is spent and the save data marked dirty before any animation, so the cost
			// stands even if the wheel is skipped.
			playerDataService.PlayerData.SpinTokens.RemoveAmount(1);
			playerDataService.SetDirty();

			spintoken = SimplePool.Spawn(spinTokenPrefab, transform);
			// Punches the token counter, then slides it up 200 units over 0.7s.
			DOTween.Sequence()
				.Append(spinTokens.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.3f, 1, 0.0f))
				.Append(
					spinTokens.DOAnchorPosY(200, 0.7f, false)
						.SetEase(Ease.InCubic)
				);

			spintoken.transform.position = spinTokenStart.transform.position;
			spintoken.transform.DOMove(spinTokenDestination.position, 0.5f).SetEase(Ease.OutQuad);

			// The token scales up to 600 and settles at 200 over 0.5s in total; the wheel spins at
			// 0.5s and the token despawns 1s later, at 1.5s.
			spintokenTween = DOTween.Sequence()
				.Append(spintoken.transform.DOScale(600, 0.25f).SetEase(Ease.OutCubic))
				.Append(spintoken.transform.DOScale(200, 0.25f).SetEase(Ease.OutQuad))
				.AppendCallback(OnSpinTokenFeedbackDone)
				.AppendInterval(1.0f)
				.AppendCallback(DespawnToken);

			globalDispatcher.Dispatch(this, new UserSpunWheelEvent());
			// This listener is released in OnRewardCollected or in OnUserSkippedWheel, whichever
			// comes first.
			globalDispatcher.Listen<UserSkippedWheelEvent>(OnUserSkippedWheel);
		}

		void DespawnToken()
		{
			// The null guard lets both the sequence end and a skip call this without despawning
			// twice; the sequence and the move tween are both killed so neither touches the pooled
			// object afterwards.
			if (spintoken == null) return;
			spintokenTween.Kill();
			spintoken.transform.DOKill();
			SimplePool.Despawn(spintoken);
			spintoken = null;
		}

		void SpinWithoutToken()
		{
			// Spin path used after an ad: no token is spent and no token animation plays.
			rewardsWheel.SpinWheel(OnRewardCollected);
			timesSpun++;
		}

		void OnSpinTokenFeedbackDone()
		{
			rewardsWheel.SpinWheel(OnRewardCollected);
			timesSpun++;
		}

		void OnRewardCollected()
		{
			// Called by the wheel once a spin stops.
			globalDispatcher.Release<UserSkippedWheelEvent>(this);
			OnCollectRewardButtonClick();
		}

		void OnShowAdButtonClick()
		{
			watchAdButton.gameObject.SetActive(false);
			continueButton.gameObject.SetActive(false);

			// Audio is muted for the ad and restored in OnAdShown.
			audioManager.MuteMusicAndSfx();
			adsService.ShowAd(OnRewardReceived, OnRewardFailed);
		}

		void OnRewardReceived(string zoneid, bool success, string s, int amount)
		{
			OnAdShown(true);
		}

		void OnRewardFailed()
		{
			OnAdShown(false);
		}

		void OnAdShown(bool succeeded)
		{
			// Restores the audio muted in OnShowAdButtonClick, then spins for the next reward and
			// reports the ad spin.
			audioManager.UnMuteMusicAndSfx();
			
			SpinWithoutToken();
			globalDispatcher.Dispatch(this, new UserWatchedAdToSpinWheelEvent());
		}

		void OnContinueButtonClick()
		{
			// The wheel is reset before closing so the next show starts from a fresh wheel.
			rewardsWheel.Reset();
			CloseRewardWindow();
		}


		private void CloseRewardWindow()
		{
			// The cast assumes this window ID resolves to a PresentRewardWindow; its rewards are
			// cleared before the state machine moves on.
			PresentRewardWindow presentRewardWindow = (PresentRewardWindow)windowService.GetWindow(WindowID.PresentRewardWindow);
			presentRewardWindow.DestroyRewards();
			gameStateMachine.DoTransition<PostRaceRewardsCompleteTransition>();
		}

		void OnCollectRewardButtonClick()
		{
			// The payout comes from the queue head, which matches the slot the wheel was told to
			// land on.
			Reward rewardToCollect = rewardQueue.Dequeue();
			rewardToCollect.Process();
			tutorialService.CompleteActiveTutorial();
			
			globalDispatcher.Dispatch(this, new UserCollectedRewardFromWheelEvent(rewardToCollect, rewardsWheel.RewardsWheelType));

			// After the second spin nothing is left to offer, so the window closes at once.
			if (timesSpun == 2)
			{
				CloseRewardWindow();
				return;
			}

			rewardSeperator.gameObject.SetActive(true);
			rewardSeperator.DOKill();
			rewardSeperator.DOFade(0.0f, 0.3f);

			// Points the wheel at the new queue head for the ad spin; Peek needs at least one
			// reward left in the queue.
			rewardsWheel.SetNextReward(rewards.IndexOf(rewardQueue.Peek()));

			continueButton.gameObject.SetActive(true);
			EnableAdButton();
		}

		void EnableAdButton()
		{
			// The ad button appears only after exactly one spin, once the NinthReward tutorial is
			// done and an ad is available.
			watchAdButton.gameObject.SetActive(
				timesSpun == 1
				&& tutorialService.DidCompleteTutorial(TutorialId.NinthReward)
				&& adsService.IsAdAvailable()
			);
		}
		
		
		void UpdateSpinTokensText(int newamount)
		{
			spinTokenText.text = newamount.ToString();
		}

		void SetupRewards()
		{
			rewards = rewardService.GetWheelRewards();

			// The queue is filled in service order before the list is shuffled, so payouts keep
			// the service's order while wheel placement is random.
			rewardQueue = new Queue<Reward>();
			
			for (int i = 0; i < rewards.Count; i++)
			{
				rewardQueue.Enqueue(rewards[i]);
			}
			
			rewards.Shuffle();
		}

		void OnRefreshTokensButtonClick()
		{
			SpinTokenShopItem item = shopService.GetSpinTokenShopItem();
			// Buys the spin-token shop item; the tokens are only credited in the callback.
			shopService.Purchase(item, OnSpinTokensPurchaseProcessed);
		}

		void OnSpinTokensPurchaseProcessed(bool success)
		{
			if(!success)
				return;
			
			// Only the item's first reward is processed to credit the tokens. SetupButtons then
			// rebuilds visibility, so refresh hides and spin shows once the balance reaches one.
			Reward reward = shopService.GetSpinTokenShopItem().Rewards.First();
			reward.Process();

			playerDataService.SetDirty();

			SetupButtons();
		}

		public void OnWindowShown()
		{
			const int minSpinTokensForTutorial = 0;
			// The spin-token tutorial only runs when the balance is exactly zero and that tutorial
			// isn't done yet.
			if(playerDataService.PlayerData.SpinTokens.Amount != minSpinTokensForTutorial)
				return;
			if(tutorialService.DidCompleteTutorial(TutorialId.SpinTokens))
				return;
			
			// Listens for a token purchase so the buttons refresh when the player buys during the
			// tutorial.
			globalDispatcher.Listen<PurchasedSpinTokensEvent>(TutorialSpinTokensPurchased);
			
			for (int i = 0; i < spinTokenMessages.Length; i++)
			{
				PopupMessage message = spinTokenMessages[i];
				// Each message gets the token timeout in minutes as its single substitution
				// string.
				message.LocalizationSubstitutionStrings = new[]
				{
					spinTokenService.TokenIncreaseTimeoutMinutes.ToString(),
				};
				globalDispatcher.Dispatch(this, message);
			}
			
			
		}

		void TutorialSpinTokensPurchased(PurchasedSpinTokensEvent args)
		{
			// Released at once, so the handler runs once per listen.
			globalDispatcher.Release<PurchasedSpinTokensEvent>(this);
			
			SetupButtons();
		} 
		
		
	}
}
