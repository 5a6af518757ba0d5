/*
 * A popup that asks the player to keep local progress or use the save found in the cloud. Callers
 * use the static Show, which gets the window through the window service, stores the cloud data,
 * fills in the message and opens the popup. Injection and button wiring happen in
 * OnWindowInitialized, and showing the popup closes the top bar. Both choices turn data
 * overwriting back on, save through the player data service and hide the popup. Only the cloud
 * choice replaces the player data first and dispatches CloudDataLoadedEvent.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.CloudSaving;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Ui.BasePopups;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.Localizations;
using System;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.CloudRestoring
{
	public class CloudRestoringWindow : Window, IOnWindowInitialized, IOnWindowShow
	{
		private static ServiceReference<IWindowService> windowService;
       
		[Inject]
		private LaneRacersCloudSavingService laneRacersCloudSavingService;

		[Inject]
		private BasePlayerDataService playerDataService;

		[Inject]
		private IEventTracker globalDispatcher;

		static CloudRestoringWindow instance;
		/// <summary>
		/// Looked up through the window service on first use and cached in the static field.
		/// Unity's null check makes it look up again if the window was destroyed.
		/// </summary>
		private static CloudRestoringWindow Instance
		{
			get
			{
				if (instance == null)
					instance = windowService.Reference.GetWindow<CloudRestoringWindow>();

				return instance;
			}
		}

		[SerializeField]
		private TextMeshProUGUI restoreMessageText;

		[SerializeField]
		private ButtonBehaviour useCloudButton;
		[SerializeField]
		private ButtonBehaviour useLocalButton;

		[SerializeField]
		private BasePopup basePopup;

		[NonSerialized]
		private PlayerData cloudPlayerData;

		void IOnWindowInitialized.OnWindowInitialized(Window window)
		{
			ServiceInjector.InjectInto(this);
			useCloudButton.OnClickEvent += OnClickUseCloud;
			useLocalButton.OnClickEvent += OnClickUseLocal;
		}

		void IOnWindowShow.OnWindowShow()
		{
			windowService.Reference.Close(Pelsara.Framework.UserInterface.WindowID.TopBarWindow, false);
		}

		void OnDestroy()
		{
			useCloudButton.OnClickEvent -= OnClickUseCloud;
			useLocalButton.OnClickEvent -= OnClickUseLocal;
		}

		void OnClickUseCloud()
		{
			laneRacersCloudSavingService.Provider.ToggleAllowDataOverwriting(true);
			// The cloud data replaces the player data before SetDirty and SaveIfDirty, so the
			// cloud copy is what gets saved.
			playerDataService.SetPlayerData(cloudPlayerData);
			playerDataService.SetDirty();
			playerDataService.SaveIfDirty();
			basePopup.Hide(true);
            playerDataService.PlayerData.UpdateLocalization();
			globalDispatcher.Dispatch(this, new CloudDataLoadedEvent());
        }

		void OnClickUseLocal()
		{
			laneRacersCloudSavingService.Provider.ToggleAllowDataOverwriting(true);
			// Marking the data dirty makes SaveIfDirty write the current local data even if
			// nothing changed.
			playerDataService.SetDirty();
			playerDataService.SaveIfDirty();
			basePopup.Hide(true);
		}
        
		void InternalShow(PlayerData playerDataFromCloud)
		{
			cloudPlayerData = playerDataFromCloud;

			// The level is shown as PlayerLevel.Amount + 1, so a stored amount of 4 displays as 5.
			string message = String.Format(LocalizationKeys.CloudRestoreMessage.Localized, playerDataFromCloud.UserName, playerDataFromCloud.PlayerLevel.Amount + 1);
			restoreMessageText.text = message;

			Instance.Open();
		}
        
		public static void Show(PlayerData targetPlayerData)
		{
			Instance.InternalShow(targetPlayerData);
		}
    }
}
