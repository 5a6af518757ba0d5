/*
 * Gives window identifiers that are editor-made enum items named static properties, and lets each
 * identifier fetch its live window through the window service. Values loads the WindowIDs
 * collection from EnumRegistry by a fixed key. Each named property then looks up its own item in
 * that collection by another fixed key and keeps it in a static field. Every named getter reads
 * Values first, so until the registry can supply the collection they all return null and try again
 * on the next read. The instance methods pass the identifier object itself to the window service
 * as the lookup key.
 */
namespace Pelsara.Framework.UserInterface
{
	using Pelsara.Framework.Core.ServiceLocator;
	using Pelsara.Framework.Enums;
	using Pelsara.LaneRacers.Snapshots.UI.Windows;
	using UnityEngine;

	/// <summary>
	/// This class is a substitute for an enum, but it also contains some extra related functions.
	/// </summary>
	public class WindowID : EnumItem
	{
		#region Fields

		/// <summary>
		/// Kept out of serialization so the service handle is not stored in the enum asset with the
		/// item's data. Both GetWindow overloads reach the service only through its Reference.
		/// </summary>
		[System.NonSerialized]
		private ServiceReference<IWindowService> windowService;

		#endregion
		#region Properties

		/// <summary>
		/// This value specifies the layer that the window should be added to, if it is not programmatically defined.
		/// </summary>
		public virtual WindowLayer DefaultWindowLayer
		{
			// Virtual so a subclass can name a layer of its own. Reading it on a plain WindowID
			// gives null, so callers must handle a missing default layer.
			get
			{
				return null;
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Gets the window by the window ID.
		/// </summary>
		/// <returns>Returns the window or null if it can't be found.</returns>
		public IWindow GetWindow()
		{
			// Passes this item as the key, so the window found depends on the service matching
			// this exact identifier object rather than its name.
			return this.windowService.Reference.GetWindow(this);
		}

		/// <summary>
		/// Gets the window by the window ID and verifies that it's the right type.
		/// </summary>
		/// <returns>Returns the window or null if it can't be found.</returns>
		/// <typeparam name="WindowType">The required window type.</typeparam>
		public WindowType GetWindow<WindowType>() where WindowType : Window
		{
			// WindowType is constrained to Window, so only Window subclasses can be requested.
			// Checking that the found window has that type is left to the service's generic
			// overload.
			return this.windowService.Reference.GetWindow<WindowType>(this);
		}

		#endregion

		#region Values

		/// <summary>
		/// Static cache for the whole collection, shared by every WindowID. Only a null value
		/// triggers a registry lookup, so once it is set it is never refreshed, even if the
		/// registry later holds another collection.
		/// </summary>
		private static WindowIDs values;
		public static WindowIDs Values
		{
			get
			{
				if (values == null)
				{
					// The explicit cast throws InvalidCastException if the key maps to an enum of
					// some other type. A null result passes through the cast as null and is looked
					// up again on the next read.
					values = (WindowIDs)EnumRegistry.GetEnum("fa9c0a56d2c565e45b3fd84a06e2fc7e");
				}
				return values;
			}
		}

		/// <summary>
		/// Worked trace of the shared pattern. On the first read this field is null. If Values is
		/// also null, the condition fails and null is returned with nothing cached. On a later read
		/// after Values resolves, the item is fetched and stored, and every read after that returns
		/// the field without touching the collection.
		/// </summary>
		private static WindowID startupWindow;
		public static WindowID StartupWindow
		{
			get
			{
				if (startupWindow == null && Values != null)
				{
					// The lookup uses the fixed key string, not the property name, so renaming the
					// property does not change which item it returns. Changing the string points
					// it at another item.
					startupWindow = (WindowID)Values.GetEnumItem("e35e0c2a16a068249b16fbc02c7b85d6");
				}
				// A null here means that either the collection or this item was not found. In both
				// cases the field stays null, so the lookup is repeated on every read until it
				// succeeds.
				return startupWindow;
			}
		}

		private static WindowID menuWindow;
		public static WindowID MenuWindow
		{
			get
			{
				if (menuWindow == null && Values != null)
				{
					// Like every getter in this list, this is a plain reference cast. An item of
					// an unrelated type stored under this key throws instead of yielding null.
					menuWindow = (WindowID)Values.GetEnumItem("c2134c7828b039944bc3804f71b14650");
				}
				return menuWindow;
			}
		}

		private static WindowID hudWindow;
		public static WindowID HudWindow
		{
			get
			{
				if (hudWindow == null && Values != null)
				{
					hudWindow = (WindowID)Values.GetEnumItem("7a0e86952f62edb4ea9e1407cc16eff7");
				}
				return hudWindow;
			}
		}

		private static WindowID raceFinishedWindow;
		public static WindowID RaceFinishedWindow
		{
			get
			{
				if (raceFinishedWindow == null && Values != null)
				{
					raceFinishedWindow = (WindowID)Values.GetEnumItem("ca03c755fee890f41ae401b59c64746c");
				}
				return raceFinishedWindow;
			}
		}

		private static WindowID raceOverWindow;
		public static WindowID RaceOverWindow
		{
			get
			{
				if (raceOverWindow == null && Values != null)
				{
					raceOverWindow = (WindowID)Values.GetEnumItem("3331488f2cd6fc749b9d59b5a065a105");
				}
				return raceOverWindow;
			}
		}

		private static WindowID rewardsWindow;
		public static WindowID RewardsWindow
		{
			get
			{
				if (rewardsWindow == null && Values != null)
				{
					rewardsWindow = (WindowID)Values.GetEnumItem("89619b1e91ad24e36880290813a1417d");
				}
				return rewardsWindow;
			}
		}

		private static WindowID inGameMessageWindow;
		public static WindowID InGameMessageWindow
		{
			get
			{
				if (inGameMessageWindow == null && Values != null)
				{
					inGameMessageWindow = (WindowID)Values.GetEnumItem("0f4806f6a132b4c749c12931480c5127");
				}
				return inGameMessageWindow;
			}
		}

		private static WindowID vehicleSelectWindow;
		public static WindowID VehicleSelectWindow
		{
			get
			{
				if (vehicleSelectWindow == null && Values != null)
				{
					vehicleSelectWindow = (WindowID)Values.GetEnumItem("d9671b7da7227c644bde675d3be304eb");
				}
				return vehicleSelectWindow;
			}
		}

		private static WindowID characterSelectWindow;
		public static WindowID CharacterSelectWindow
		{
			get
			{
				if (characterSelectWindow == null && Values != null)
				{
					characterSelectWindow = (WindowID)Values.GetEnumItem("89ae8231ea8544745960004e86978ba8");
				}
				return characterSelectWindow;
			}
		}

		private static WindowID upgradeVehicleWindow;
		public static WindowID UpgradeVehicleWindow
		{
			get
			{
				if (upgradeVehicleWindow == null && Values != null)
				{
					upgradeVehicleWindow = (WindowID)Values.GetEnumItem("d5660e77eaff29444b5f00ca338ed4e2");
				}
				return upgradeVehicleWindow;
			}
		}

		private static WindowID comicPlayer;
		public static WindowID ComicPlayer
		{
			get
			{
				if (comicPlayer == null && Values != null)
				{
					comicPlayer = (WindowID)Values.GetEnumItem("fac8b3fd6fae2a74489a83584a1feca0");
				}
				return comicPlayer;
			}
		}

		/// <summary>
		/// Typed as NavigationWindowID, so the item stored under this key must be that subclass,
		/// not a plain WindowID.
		/// </summary>
		private static NavigationWindowID characterCustomizationWindow;
		public static NavigationWindowID CharacterCustomizationWindow
		{
			get
			{
				if (characterCustomizationWindow == null && Values != null)
				{
					// If the item found is not a NavigationWindowID, the cast throws before the
					// field is assigned. The field therefore stays null and the same failure
					// repeats on each read.
					characterCustomizationWindow = (NavigationWindowID)Values.GetEnumItem("fc8acbc3b7043a142af02e46a920b91a");
				}
				return characterCustomizationWindow;
			}
		}

		private static NavigationWindowID vehicleOverviewWindow;
		/// <summary>
		/// Shares the NavigationWindowID typing of CharacterCustomizationWindow. These three
		/// navigation entries are the only ones in the list not returned as the base WindowID.
		/// </summary>
		public static NavigationWindowID VehicleOverviewWindow
		{
			get
			{
				if (vehicleOverviewWindow == null && Values != null)
				{
					vehicleOverviewWindow = (NavigationWindowID)Values.GetEnumItem("efae172de15041d44ac620a938d83f89");
				}
				return vehicleOverviewWindow;
			}
		}

		private static NavigationWindowID cupWindow;
		public static NavigationWindowID CupWindow
		{
			get
			{
				if (cupWindow == null && Values != null)
				{
					cupWindow = (NavigationWindowID)Values.GetEnumItem("bbda498575cf9458f9f523f1418eb8fc");
				}
				return cupWindow;
			}
		}

		private static WindowID vehicleVisualsWindow;
		public static WindowID VehicleVisualsWindow
		{
			get
			{
				if (vehicleVisualsWindow == null && Values != null)
				{
					vehicleVisualsWindow = (WindowID)Values.GetEnumItem("e360dfe4a808037429d69ebd75c54a01");
				}
				return vehicleVisualsWindow;
			}
		}

		private static WindowID endCupWindow;
		public static WindowID EndCupWindow
		{
			get
			{
				if (endCupWindow == null && Values != null)
				{
					endCupWindow = (WindowID)Values.GetEnumItem("ffdec3ba719af4f49847d8e051d4453c");
				}
				return endCupWindow;
			}
		}

		private static WindowID startCupWindow;
		public static WindowID StartCupWindow
		{
			get
			{
				if (startCupWindow == null && Values != null)
				{
					startCupWindow = (WindowID)Values.GetEnumItem("fbdfe99d5c1544eaf9c1c018edc644a8");
				}
				return startCupWindow;
			}
		}

		private static WindowID popupMessageWindow;
		public static WindowID PopupMessageWindow
		{
			get
			{
				if (popupMessageWindow == null && Values != null)
				{
					popupMessageWindow = (WindowID)Values.GetEnumItem("b4dcc4baf9ec48e458752801efc35be3");
				}
				return popupMessageWindow;
			}
		}

		private static WindowID pauseWindow;
		public static WindowID PauseWindow
		{
			get
			{
				if (pauseWindow == null && Values != null)
				{
					pauseWindow = (WindowID)Values.GetEnumItem("28570ca94e22d45609e5d05223c0a95c");
				}
				return pauseWindow;
			}
		}

		private static WindowID gameplayTutorialWindow;
		public static WindowID GameplayTutorialWindow
		{
			get
			{
				if (gameplayTutorialWindow == null && Values != null)
				{
					gameplayTutorialWindow = (WindowID)Values.GetEnumItem("14cf676a8dd054abeb848ce817911a7f");
				}
				return gameplayTutorialWindow;
			}
		}

		private static WindowID presentRewardWindow;
		public static WindowID PresentRewardWindow
		{
			get
			{
				if (presentRewardWindow == null && Values != null)
				{
					presentRewardWindow = (WindowID)Values.GetEnumItem("b7ed147afed6f4e8195ce8daf1e71311");
				}
				return presentRewardWindow;
			}
		}

		private static WindowID topBarWindow;
		public static WindowID TopBarWindow
		{
			get
			{
				if (topBarWindow == null && Values != null)
				{
					topBarWindow = (WindowID)Values.GetEnumItem("71ff88e587f50f640a0d78d532c585e8");
				}
				return topBarWindow;
			}
		}

		/// <summary>
		/// Each getter caches only its own field and depends only on Values. The order in which
		/// windows are first referenced therefore makes no difference once the collection is
		/// available.
		/// </summary>
		private static WindowID settingsWindow;
		public static WindowID SettingsWindow
		{
			get
			{
				if (settingsWindow == null && Values != null)
				{
					settingsWindow = (WindowID)Values.GetEnumItem("0c30f919deccd47bca15d9b8f4ab8e90");
				}
				return settingsWindow;
			}
		}

		private static WindowID ageGateWindow;
		public static WindowID AgeGateWindow
		{
			get
			{
				if (ageGateWindow == null && Values != null)
				{
					ageGateWindow = (WindowID)Values.GetEnumItem("945c8eb45b0014669bfd0d482ab5a5af");
				}
				return ageGateWindow;
			}
		}

		private static WindowID simplePopupWindow;
		public static WindowID SimplePopupWindow
		{
			get
			{
				if (simplePopupWindow == null && Values != null)
				{
					simplePopupWindow = (WindowID)Values.GetEnumItem("629f5b1bcda0a69489895669b647bd3f");
				}
				return simplePopupWindow;
			}
		}

		private static WindowID tooltipPopupWindow;
		public static WindowID TooltipPopupWindow
		{
			get
			{
				if (tooltipPopupWindow == null && Values != null)
				{
					tooltipPopupWindow = (WindowID)Values.GetEnumItem("58825b87fa59df642b1ae0037d0c85d1");
				}
				return tooltipPopupWindow;
			}
		}

		private static WindowID shopWindow;
		public static WindowID ShopWindow
		{
			get
			{
				if (shopWindow == null && Values != null)
				{
					shopWindow = (WindowID)Values.GetEnumItem("b7b48d656be4e1444a933a02ec7eedd9");
				}
				return shopWindow;
			}
		}

		private static WindowID successfulPurchaseWindow;
		public static WindowID SuccessfulPurchaseWindow
		{
			get
			{
				if (successfulPurchaseWindow == null && Values != null)
				{
					successfulPurchaseWindow = (WindowID)Values.GetEnumItem("bbdcf0a1d9b07dc429bce900af00277c");
				}
				return successfulPurchaseWindow;
			}
		}

		private static WindowID upsellPurchasePopupWindow;
		public static WindowID UpsellPurchasePopupWindow
		{
			get
			{
				if (upsellPurchasePopupWindow == null && Values != null)
				{
					upsellPurchasePopupWindow = (WindowID)Values.GetEnumItem("eae911ac8dbe378458a4b60a895ccb51");
				}
				return upsellPurchasePopupWindow;
			}
		}

		private static WindowID processingPurchaseWindow;
		public static WindowID ProcessingPurchaseWindow
		{
			get
			{
				if (processingPurchaseWindow == null && Values != null)
				{
					processingPurchaseWindow = (WindowID)Values.GetEnumItem("fa74dd5536357ab4483360732b5c1597");
				}
				return processingPurchaseWindow;
			}
		}

		private static WindowID playerLevelUpWindow;
		public static WindowID PlayerLevelUpWindow
		{
			get
			{
				if (playerLevelUpWindow == null && Values != null)
				{
					playerLevelUpWindow = (WindowID)Values.GetEnumItem("0bed47f51b9254963bde2a38cda972a3");
				}
				return playerLevelUpWindow;
			}
		}

		private static WindowID fadeOverlayWindow;
		public static WindowID FadeOverlayWindow
		{
			get
			{
				if (fadeOverlayWindow == null && Values != null)
				{
					fadeOverlayWindow = (WindowID)Values.GetEnumItem("6ff104e252427f34fbb6c3a92444006c");
				}
				return fadeOverlayWindow;
			}
		}

		private static WindowID tierOverviewWindow;
		public static WindowID TierOverviewWindow
		{
			get
			{
				if (tierOverviewWindow == null && Values != null)
				{
					tierOverviewWindow = (WindowID)Values.GetEnumItem("73b051b9ccb17604ca546641254a897b");
				}
				return tierOverviewWindow;
			}
		}

		private static WindowID cupEndWindowPopup;
		public static WindowID CupEndWindowPopup
		{
			get
			{
				if (cupEndWindowPopup == null && Values != null)
				{
					cupEndWindowPopup = (WindowID)Values.GetEnumItem("957317118e8bed840aeabb8fa4598326");
				}
				return cupEndWindowPopup;
			}
		}

		private static WindowID confirmPurchaseWindow;
		public static WindowID ConfirmPurchaseWindow
		{
			get
			{
				if (confirmPurchaseWindow == null && Values != null)
				{
					confirmPurchaseWindow = (WindowID)Values.GetEnumItem("57a254dfec3626544a1b71a666c661bd");
				}
				return confirmPurchaseWindow;
			}
		}

		private static WindowID podiumSequenceWindow;
		public static WindowID PodiumSequenceWindow
		{
			get
			{
				if (podiumSequenceWindow == null && Values != null)
				{
					podiumSequenceWindow = (WindowID)Values.GetEnumItem("25a7e518125c87c46b0aace17cfd6711");
				}
				return podiumSequenceWindow;
			}
		}

		private static WindowID cupStartWindowPopup;
		public static WindowID CupStartWindowPopup
		{
			get
			{
				if (cupStartWindowPopup == null && Values != null)
				{
					cupStartWindowPopup = (WindowID)Values.GetEnumItem("158a930913ced2e4db4770067d5c4070");
				}
				return cupStartWindowPopup;
			}
		}

		private static WindowID chestRewardWindow;
		public static WindowID ChestRewardWindow
		{
			get
			{
				if (chestRewardWindow == null && Values != null)
				{
					chestRewardWindow = (WindowID)Values.GetEnumItem("32a6cac7a0b3ae64ab46d30f81a6391d");
				}
				return chestRewardWindow;
			}
		}

		private static WindowID spinningWheel;
		public static WindowID SpinningWheel
		{
			get
			{
				if (spinningWheel == null && Values != null)
				{
					spinningWheel = (WindowID)Values.GetEnumItem("400f3c27e4d6d43c29c1bde75dfef1d7");
				}
				return spinningWheel;
			}
		}

		private static WindowID tierCompletedWindow;
		public static WindowID TierCompletedWindow
		{
			get
			{
				if (tierCompletedWindow == null && Values != null)
				{
					tierCompletedWindow = (WindowID)Values.GetEnumItem("ab11d5c66c31e8045a362fdeea67980f");
				}
				return tierCompletedWindow;
			}
		}

		private static WindowID challengeActiveWindow;
		public static WindowID ChallengeActiveWindow
		{
			get
			{
				if (challengeActiveWindow == null && Values != null)
				{
					challengeActiveWindow = (WindowID)Values.GetEnumItem("d4f09adcd67e41742acbfaea4e77dcea");
				}
				return challengeActiveWindow;
			}
		}

		private static WindowID challengeCompleteWindow;
		public static WindowID ChallengeCompleteWindow
		{
			get
			{
				if (challengeCompleteWindow == null && Values != null)
				{
					challengeCompleteWindow = (WindowID)Values.GetEnumItem("680a6790ec582d14e91a84268ad010d7");
				}
				return challengeCompleteWindow;
			}
		}

		private static WindowID signupWindow;
		public static WindowID SignupWindow
		{
			get
			{
				if (signupWindow == null && Values != null)
				{
					signupWindow = (WindowID)Values.GetEnumItem("0f435acc14bdbca48a5b003e50e72bac");
				}
				return signupWindow;
			}
		}

		/// <summary>
		/// To add a new identifier, follow the same three parts: a static field, a getter that
		/// checks both that field and Values, and a GetEnumItem call with the item's key cast to
		/// the property's type.
		/// </summary>
		private static WindowID cloudRestoringWindow;
		public static WindowID CloudRestoringWindow
		{
			get
			{
				if (cloudRestoringWindow == null && Values != null)
				{
					cloudRestoringWindow = (WindowID)Values.GetEnumItem("eea0b23b83c62e141958c28606f36509");
				}
				return cloudRestoringWindow;
			}
		}

		#endregion
	}
}
