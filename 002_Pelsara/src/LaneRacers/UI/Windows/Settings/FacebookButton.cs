/*
 * A settings button that logs in to or out of Facebook and reports the outcome. At window
 * initialization it injects services and subscribes to the button's click and to the Facebook
 * service's login and user-load events. On destroy it unsubscribes the same handlers. A click logs
 * out when logged in and logs in otherwise. Login success refreshes the label and shows a loading
 * popup. A successful user-data load stores the user in player data, marks the data dirty and
 * hides the popup. Either failure shows a popup with an OK button.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Social.Facebook;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Windows.Settings
{
    public class FacebookButton : MonoBehaviour, IOnWindowShow, IOnWindowInitialized
    {
        [Inject] private FacebookService facebookService = null;
        [Inject] private BasePlayerDataService playerDataService = null;

        [SerializeField] private ButtonBehaviour buttonBehaviour = null;
        [SerializeField] private TextMeshProUGUI facebookStatusText = null;

        private void OnDestroy()
        {
            facebookService.OnLoginFailEvent -= OnLoginFail;
            facebookService.OnLoginSuccessEvent -= OnSuccessFail;
            facebookService.OnLocalUserLoadedSuccessEvent -= OnUserDataLoadedSuccess;
            facebookService.OnLocalUserLoadFailEvent -= OnUserDataLoadedFailed;
            buttonBehaviour.OnClickEvent -= OnPointerDown;
        }

        void IOnWindowShow.OnWindowShow()
        {
            UpdateView();
        }

        void IOnWindowInitialized.OnWindowInitialized(Framework.UserInterface.Window window)
        {
            ServiceInjector.InjectInto(this);

            buttonBehaviour.OnClickEvent += OnPointerDown;

            facebookService.OnLoginFailEvent += OnLoginFail;
            facebookService.OnLoginSuccessEvent += OnSuccessFail;
            facebookService.OnLocalUserLoadedSuccessEvent += OnUserDataLoadedSuccess;
            facebookService.OnLocalUserLoadFailEvent += OnUserDataLoadedFailed;
        }

        private void OnPointerDown()
        {
            if (facebookService.IsLoggedIn())
            {
                facebookService.Logout();
            }
            else
            {
                facebookService.Login();
            }
        }

        private void OnUserDataLoadedFailed(Facebook.Unity.IResult response)
        {
            SimplePopupWindow.Show("Loading user data failed!", "OK", null, string.Empty, null);
        }

        private void OnUserDataLoadedSuccess(FacebookUser facebookUser)
        {
            // The Facebook user is stored on the player data, and SetDirty marks that data as
            // changed.
            playerDataService.PlayerData.FacebookUser = facebookUser;
            playerDataService.SetDirty();
            // Hides the "Loading user data" popup opened by OnSuccessFail.
            SimplePopupWindow.Hide();
        }

        private void UpdateView()
        {
            // The label names the action the next click will perform: Logout while logged in,
            // Login otherwise.
            if (facebookService.IsLoggedIn())
            {
                facebookStatusText.text = LocalizationKeys.GeneralLogout.Localized;
            }
            else
            {
                facebookStatusText.text = LocalizationKeys.GeneralLogin.Localized;
            }
        }

        /// <summary>
        /// Subscribed to OnLoginSuccessEvent. The popup it opens is hidden again in
        /// OnUserDataLoadedSuccess.
        /// </summary>
        private void OnSuccessFail()
        {
            UpdateView();
            SimplePopupWindow.Show("Loading user data");
        }

        private void OnLoginFail(Facebook.Unity.IResult response)
        {
            UpdateView();
            SimplePopupWindow.Show("Login failed!", "OK", null, string.Empty, null);
        }
    }
}
