/*
 * Wraps the Facebook Unity SDK in a scene component that initializes the SDK on Awake, logs the
 * player in with read permissions and, if configured, asks for publish permissions afterwards. It
 * also loads the player's profile, friends and app scores through Graph API requests. Most
 * requests hand their result to a parser callback, which fills the cached lists or the local user
 * and then raises one of a success/fail event pair. A resumed session (FacebookInitialized) and an
 * explicit Login both lead into DoAfterLogin, which starts the profile and score loads. Scores
 * need friends first, and the parsed scores are merged with friends and the local user into a
 * leaderboard sorted high to low. Logout clears every cache and timestamp, so the next login
 * starts from scratch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.MiniJSON;
using Facebook.Unity;
using Pelsara.Framework.Routines;
using Pelsara.Framework.TweakPanel;
using UnityEngine;

namespace Pelsara.Framework.Social.Facebook
{
    [TweakableClass("General")]
    public class FacebookService : MonoBehaviour, IFacebookService
    {
        /// <summary>
        /// Readonly and only ever cleared, never reassigned, so the list handed out by
        /// CachedFriends and passed to friends-loaded handlers stays the same instance and sees
        /// later additions.
        /// </summary>
        [TweakableField(TweakFlag.ReadOnly)]
        protected readonly List<FacebookUser> friends = new List<FacebookUser>();
        /// <summary>
        /// Rebuilt by GenerateLeaderboard after each successful score fetch; it holds the same
        /// FacebookUser objects as friends plus the local user.
        /// </summary>
        private readonly List<FacebookUser> leaderboard = new List<FacebookUser>();
        /// <summary>
        /// Raw id/score pairs from the last successful score query; cleared and refilled by
        /// ParseScoresData.
        /// </summary>
        protected List<FacebookUserScore> scores = new List<FacebookUserScore>();
        /// <summary>
        /// HasPublishPermissions requires every entry here to be in the current access token.
        /// </summary>
        private static readonly List<string> PUBLISH_PERMISSIONS = new List<string>
        {
            "publish_actions"
        };

        /// <summary>
        /// Requested by Login; the profile query asks for location and birthday, which these
        /// permissions cover.
        /// </summary>
        private static readonly List<string> READ_PERMISSIONS = new List<string>
        {
            "public_profile",
            "user_friends",
            "user_games_activity",
            "user_location",
            "user_birthday"
        };

        /// <summary>
        /// {0} is the name field and {1} is used for both picture width and height, so with the
        /// constants below the fields read
        /// id,first_name,picture.width(128).height(128),gender,locale,location,birthday.
        /// </summary>
        private const string QUERY_GET_ME =
            "/me?fields=id,{0},picture.width({1}).height({1}),gender,locale,location,birthday";

        private const string QUERY_DELETE_SCORE = "/me/scores";
        private const string QUERY_POST_SCORE = "/me/scores?score={0}";
        /// <summary>
        /// {0} is filled with QUERY_PROPERTY_FRIENDS_LIMIT, so the same limit of 10 caps both the
        /// friends and the scores queries.
        /// </summary>
        private const string QUERY_GET_SCORES = "/app/scores/?limit={0}";

        /// <summary>
        /// {0} name field, {1} picture size for width and height, {2} page limit; only this one
        /// request is made, so at most that many friends are cached per call.
        /// </summary>
        private const string QUERY_GET_FRIENDS =
            "/me/friends?fields=id,{0},picture.width({1}).height({1})&limit={2}";

        protected const string QUERY_PROPERTY_NAME_KEY = "first_name";
        protected const int QUERY_PROPERTY_PICTURE_SIZE = 128;
        /// <summary>
        /// Shared by the friends query and the scores query as their page size.
        /// </summary>
        protected const int QUERY_PROPERTY_FRIENDS_LIMIT = 10;

        private const string QUERY_PROPERTY_BIRTHDAY_KEY = "birthday";
        private const string QUERY_PROPERTY_GENDER_KEY = "gender";
        private const string QUERY_PROPERTY_LOCALE_KEY = "locale";
        private const string QUERY_PROPERTY_LOCATION_KEY = "location";

        /// <summary>
        /// When true, DoAfterLogin follows every login with a publish-permission check or request.
        /// </summary>
        [SerializeField]
        private bool autoAskPublishPermissions = true;

        /// <summary>
        /// Compared against the seconds elapsed since the last score response; with 600, a second
        /// LoadScores five minutes later (300 s) sends no request and raises no event.
        /// </summary>
        [SerializeField]
        [Tooltip("in seconds")]
        private float minimumScoreRetrieveInterval = 600;

        /// <summary>
        /// Set only after a friends response without an error; LoadScores reads it to decide
        /// whether friends must be fetched first, and the friends-loaded event uses it to replay to
        /// late subscribers.
        /// </summary>
        protected bool areFriendsLoaded;
        /// <summary>
        /// Defaults to DateTime.MinValue, so the first QueryFacebookScores always passes the
        /// interval check; Logout resets it to the same value.
        /// </summary>
        private DateTime lastScoresRetrievedTime;

        public delegate void VoidDelegate();

        public delegate void ErrorDelegate(IResult response);

        public delegate void FacebookUserDelegate(FacebookUser facebookUser);

        public delegate void FacebookUsersDelegate(List<FacebookUser> facebookUsers);

        /// <summary>
        /// Never null in the code shown: it is replaced with a fresh, empty user on logout and
        /// before each profile parse, so callers see an empty Id until the profile arrives.
        /// </summary>
        private FacebookUser localUser = new FacebookUser();

        private event VoidDelegate onLoginSuccessEvent;

        /// <summary>
        /// Adding a handler while logged in calls it at once and also keeps it subscribed, so the
        /// same handler runs again on each later login.
        /// </summary>
        public event VoidDelegate OnLoginSuccessEvent
        {
            add
            {
                if (IsLoggedIn())
                    value();
                onLoginSuccessEvent += value;
            }
            remove { onLoginSuccessEvent -= value; }
        }

        private event VoidDelegate onLoginByUserSuccessEvent;

        private event ErrorDelegate onLoginFailEvent;

        public event ErrorDelegate OnLoginFailEvent
        {
            add { onLoginFailEvent += value; }
            remove { onLoginFailEvent -= value; }
        }

        private event VoidDelegate onLogoutEvent;

        public event VoidDelegate OnLogoutEvent
        {
            add { onLogoutEvent += value; }
            remove { onLogoutEvent -= value; }
        }

        private event VoidDelegate onLoginWithPublishPermissionsSuccessEvent;

        public event VoidDelegate OnLoginWithPublishPermissionsSuccessEvent
        {
            add { onLoginWithPublishPermissionsSuccessEvent += value; }
            remove { onLoginWithPublishPermissionsSuccessEvent -= value; }
        }

        private event ErrorDelegate onLoginWithPublishPermissionsFailEvent;

        public event ErrorDelegate OnLoginWithPublishPermissionsFailEvent
        {
            add { onLoginWithPublishPermissionsFailEvent += value; }
            remove { onLoginWithPublishPermissionsFailEvent -= value; }
        }

        private event FacebookUserDelegate onLocalUserLoadedSuccessEvent;

        /// <summary>
        /// Replays the cached profile to a new handler once localUser has an Id, then keeps the
        /// handler for later profile loads.
        /// </summary>
        public event FacebookUserDelegate OnLocalUserLoadedSuccessEvent
        {
            add
            {
                if (!string.IsNullOrEmpty(localUser.Id))
                    value(localUser);
                onLocalUserLoadedSuccessEvent += value;
            }
            remove { onLocalUserLoadedSuccessEvent -= value; }
        }

        private event ErrorDelegate onLocalUserLoadFailEvent;

        public event ErrorDelegate OnLocalUserLoadFailEvent
        {
            add { onLocalUserLoadFailEvent += value; }
            remove { onLocalUserLoadFailEvent -= value; }
        }

        private event FacebookUsersDelegate onFriendsLoadedSuccessEvent;

        /// <summary>
        /// Replays the cached list to a new handler when friends are already loaded; LoadScores
        /// relies on this not firing before the first friends response.
        /// </summary>
        public event FacebookUsersDelegate OnFriendsLoadedSuccessEvent
        {
            add
            {
                if (areFriendsLoaded)
                    value(friends);
                onFriendsLoadedSuccessEvent += value;
            }
            remove { onFriendsLoadedSuccessEvent -= value; }
        }

        private event ErrorDelegate onFriendsLoadFailEvent;

        public event ErrorDelegate OnFriendsLoadFailEvent
        {
            add { onFriendsLoadFailEvent += value; }
            remove { onFriendsLoadFailEvent -= value; }
        }

        private event FacebookUsersDelegate onScoresLoadedSuccessEvent;

        public event FacebookUsersDelegate OnScoresLoadedSuccessEvent
        {
            add { onScoresLoadedSuccessEvent += value; }
            remove { onScoresLoadedSuccessEvent -= value; }
        }

        private event ErrorDelegate onScoresLoadFailEvent;

        public event ErrorDelegate OnScoresLoadFailEvent
        {
            add { onScoresLoadFailEvent += value; }
            remove { onScoresLoadFailEvent -= value; }
        }

        private event VoidDelegate onScoreSubmitSuccessEvent;

        public event VoidDelegate OnScoreSubmitSuccessEvent
        {
            add { onScoreSubmitSuccessEvent += value; }
            remove { onScoreSubmitSuccessEvent -= value; }
        }

        private event ErrorDelegate onScoreSubmitFailEvent;

        public event ErrorDelegate OnScoreSubmitFailEvent
        {
            add { onScoreSubmitFailEvent += value; }
            remove { onScoreSubmitFailEvent -= value; }
        }

        /// <summary>
        /// The SDK calls FacebookInitialized when it is ready, and an existing session is picked up
        /// there.
        /// </summary>
        protected virtual void Awake()
        {
            global::Facebook.Unity.FB.Init(FacebookInitialized);
        }
        public virtual FacebookUser CachedLocalUser
        {
            get { return localUser; }
        }

        public List<FacebookUserScore> Scores
        {
            get { return scores; }
        }

        public virtual List<FacebookUser> CachedFriends
        {
            get { return friends; }
        }

        public virtual List<FacebookUser> CachedLeaderboard
        {
            get { return leaderboard; }
        }

        /// <summary>
        /// A fresh localUser has no name yet, so this can read "Logged in as " followed by an empty
        /// name until the profile loads.
        /// </summary>
        [TweakableField(TweakFlag.ReadOnly)]
        public string Status
        {
            get
            {
                if (!global::Facebook.Unity.FB.IsInitialized)
                    return "Not initialized";

                // Before the profile loads, localUser is an empty user, so the name is empty.
                if (!global::Facebook.Unity.FB.IsLoggedIn)
                    return "Not logged in";

                if (localUser != null)
                    return "Logged in as " + localUser.Name;

                return "Logged in";
            }
        }

        [TweakableField(TweakFlag.ReadOnly)]
        public string AppId
        {
            get { return global::Facebook.Unity.FB.AppId; }
        }

        /// <summary>
        /// True once FB.Init has finished, whether or not anyone is logged in.
        /// </summary>
        public bool IsServiceReady
        {
            get { return global::Facebook.Unity.FB.IsInitialized; }
        }

        [TweakAction]
        public virtual void Login()
        {
            global::Facebook.Unity.FB.LogInWithReadPermissions(READ_PERMISSIONS, result =>
            {
                // A cancelled dialog counts as a failure even though it carries no error text.
                if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
                {
                    DispatchOnLoginFailEvent(result);
                }
                else
                {
                    DispatchOnLoginByUserSuccessEvent();
                    DoAfterLogin();
                }
            });
        }

        /// <summary>
        /// Shared by explicit login and a session already present at init, so anything added here
        /// runs on both paths.
        /// </summary>
        protected virtual void DoAfterLogin()
        {
            // Both loads only start requests here; their results come later through their own
            // events, after the login success event below has already been raised.
            LoadMyInfo();
            LoadScores();

            DispatchOnLoginSuccessEvent();

            if (autoAskPublishPermissions)
            {
                if (HasPublishPermissions())
                {
                    DispatchOnLoginWithPublishPermissionsSuccessEvent();
                }
                else
                {
                    // Deferred through Routine.WaitForSeconds with 0.5 rather than called
                    // directly, so the publish dialog is not opened in the middle of the
                    // read-login callback.
                    Routine.WaitForSeconds(0.5f, LoginWithPublishPermissions);
                }
            }
        }

        private void DispatchOnLoginFailEvent(IResult result)
        {
            if (onLoginFailEvent != null)
                onLoginFailEvent(result);
        }

        /// <summary>
        /// Every dispatcher checks for null first, because invoking an event with no subscribers
        /// throws a NullReferenceException.
        /// </summary>
        private void DispatchOnLoginSuccessEvent()
        {
            if (onLoginSuccessEvent != null)
                onLoginSuccessEvent();
        }

        protected virtual void DispatchOnLoginByUserSuccessEvent()
        {
            if (onLoginByUserSuccessEvent != null)
                onLoginByUserSuccessEvent();
        }

        /// <summary>
        /// Success and failure are reported only through the publish-permission events; no cached
        /// data changes here.
        /// </summary>
        public virtual void LoginWithPublishPermissions()
        {
            global::Facebook.Unity.FB.LogInWithPublishPermissions(PUBLISH_PERMISSIONS, result =>
            {
                if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
                {
                    DispatchOnLoginWithPublishPermissionsFailEvent(result);
                }
                else
                {
                    DispatchOnLoginWithPublishPermissionsSuccessEvent();
                }
            });
        }

        protected virtual void DispatchOnLoginWithPublishPermissionsSuccessEvent()
        {
            if (onLoginWithPublishPermissionsSuccessEvent != null)
                onLoginWithPublishPermissionsSuccessEvent();
        }

        private void DispatchOnLoginWithPublishPermissionsFailEvent(ILoginResult result)
        {
            if (onLoginWithPublishPermissionsFailEvent != null)
                onLoginWithPublishPermissionsFailEvent(result);
        }

        /// <summary>
        /// Results arrive in ParseFriendsData; calling this again only adds friends whose ids are
        /// not cached yet.
        /// </summary>
        public virtual void LoadFriends()
        {
            var query = string.Format(QUERY_GET_FRIENDS,
                QUERY_PROPERTY_NAME_KEY,
                QUERY_PROPERTY_PICTURE_SIZE,
                QUERY_PROPERTY_FRIENDS_LIMIT);

            global::Facebook.Unity.FB.API(query, global::Facebook.Unity.HttpMethod.GET, ParseFriendsData);
        }

        /// <summary>
        /// On error the friends list and areFriendsLoaded are left as they were; the casts below
        /// throw if the response does not have the expected list-of-dictionaries shape.
        /// </summary>
        protected virtual void ParseFriendsData(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                DispatchOnFriendsLoadedFailEvent(result);
            }
            else
            {
                object tempFriendsData;
                if (result.ResultDictionary.TryGetValue("data", out tempFriendsData))
                {
                    var friendsList = (List<object>)tempFriendsData;
                    foreach (var obj in friendsList)
                    {
                        var friend = new FacebookUser();
                        var dictionary = (IDictionary<string, object>)obj;

                        // Entries without an id are dropped, so every cached friend has an id that
                        // GetFacebookUserByID and the score lookup can match.
                        if (dictionary.TryGetValue("id", out friend.Id))
                        {
                            // Ids already in the cache are skipped, so repeated loads do not
                            // duplicate friends.
                            if (friends.Any(delegate(FacebookUser facebookUser)
                            {
                                return facebookUser.Id == friend.Id;
                            }))
                                continue;

                            dictionary.TryGetValue(QUERY_PROPERTY_NAME_KEY, out friend.Name);

                            IDictionary<string, object> tempPicture;
                            if (dictionary.TryGetValue("picture", out tempPicture))
                            {
                                IDictionary<string, object> tempData;

                                if (tempPicture.TryGetValue("data", out tempData))
                                {
                                    tempData.TryGetValue("url", out friend.PictureUrl);
                                }
                            }

                            friends.Add(friend);
                        }
                    }
                }

                // Also reached when the response has no "data" key, so the load still counts as
                // successful with whatever the list already held.
                areFriendsLoaded = true;
                DispatchOnFriendsLoadedSuccessEvent();
            }
        }

        protected void DispatchOnFriendsLoadedSuccessEvent()
        {
            if (onFriendsLoadedSuccessEvent != null)
                onFriendsLoadedSuccessEvent(friends);
        }

        protected void DispatchOnFriendsLoadedFailEvent(IResult result)
        {
            if (onFriendsLoadFailEvent != null)
                onFriendsLoadFailEvent(result);
        }

        /// <summary>
        /// Needs a login and publish permission, else it does nothing. The DELETE has no callback,
        /// so neither success nor failure raises an event or changes localUser.Score.
        /// </summary>
        public virtual void ClearScoreData()
        {
            if (!IsLoggedIn())
                return;

            if (!HasPublishPermissions())
                return;

            var query = string.Format(QUERY_DELETE_SCORE);

            global::Facebook.Unity.FB.API(query, global::Facebook.Unity.HttpMethod.DELETE);
        }

        /// <summary>
        /// Needs a login and publish permission, otherwise it returns without any event.
        /// localUser.Score is updated only after the server accepts the post.
        /// </summary>
        public virtual void SubmitHighscore(long score)
        {
            if (!IsLoggedIn())
                return;

            if (!HasPublishPermissions())
                return;

            // Only lower scores are skipped: with localUser.Score at 100, 90 returns here while
            // 100 is posted again.
            if (score < localUser.Score)
                return;

            var query = string.Format(QUERY_POST_SCORE, score);
            global::Facebook.Unity.FB.API(query, global::Facebook.Unity.HttpMethod.POST, result =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    DispatchOnScoreSubmitFailEvent(result);
                }
                else
                {
                    localUser.Score = score;
                    DispatchOnScoreSubmitSuccessEvent();
                }
            });
        }

        private void DispatchOnScoreSubmitSuccessEvent()
        {
            if (onScoreSubmitSuccessEvent != null)
                onScoreSubmitSuccessEvent();
        }

        private void DispatchOnScoreSubmitFailEvent(IResult result)
        {
            if (onScoreSubmitFailEvent != null)
                onScoreSubmitFailEvent(result);
        }

        /// <summary>
        /// Cached data is cleared right after the SDK logout call and before the event, so logout
        /// handlers already see empty lists and an empty user.
        /// </summary>
        public virtual void Logout()
        {
            global::Facebook.Unity.FB.LogOut();
            ClearCachedData();
            DispatchOnLogoutEvent();
        }

        /// <summary>
        /// localUser is reset to an empty user here, as it is before the first profile load.
        /// </summary>
        private void ClearCachedData()
        {
            // Clear keeps the list instances that callers may hold; only localUser is swapped for
            // a new object.
            friends.Clear();
            scores.Clear();
            leaderboard.Clear();
            areFriendsLoaded = false;
            lastScoresRetrievedTime = DateTime.MinValue;
            localUser = new FacebookUser();
        }

        private void DispatchOnLogoutEvent()
        {
            if (onLogoutEvent != null)
                onLogoutEvent();
        }

        public virtual bool IsLoggedIn()
        {
            return (global::Facebook.Unity.FB.IsInitialized && global::Facebook.Unity.FB.IsLoggedIn);
        }

        /// <summary>
        /// Returns false when not logged in, without reading the access token.
        /// </summary>
        public virtual bool HasPublishPermissions()
        {
            if (!IsLoggedIn())
                return false;

            for (var i = 0; i < PUBLISH_PERMISSIONS.Count; i++)
            {
                if (!AccessToken.CurrentAccessToken.Permissions.Contains(PUBLISH_PERMISSIONS[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Requests the profile; ParseLocalUserInformationData handles the reply and raises the
        /// local-user events.
        /// </summary>
        public virtual void LoadMyInfo()
        {
            var query = string.Format(
                QUERY_GET_ME, QUERY_PROPERTY_NAME_KEY,
                QUERY_PROPERTY_PICTURE_SIZE);

            global::Facebook.Unity.FB.API(query, global::Facebook.Unity.HttpMethod.GET, ParseLocalUserInformationData);
        }

        /// <summary>
        /// On error the previous localUser is kept and only the fail event is raised.
        /// </summary>
        private void ParseLocalUserInformationData(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                DispatchOnUserDataLoadedFailEvent(result);
            }
            else
            {
                // A new user is built before reading, so any field missing from the response stays
                // at its default, not at the previous value.
                localUser = new FacebookUser();
                // Reads the raw JSON text into a dictionary; a response that is not a JSON object
                // makes this cast fail.
                var dictionary = (IDictionary<string, object>)Json.Deserialize(result.RawResult);

                dictionary.TryGetValue(QUERY_PROPERTY_NAME_KEY, out localUser.Name);
                dictionary.TryGetValue(QUERY_PROPERTY_LOCALE_KEY, out localUser.Locale);
                dictionary.TryGetValue(QUERY_PROPERTY_GENDER_KEY, out localUser.Gender);
                dictionary.TryGetValue("id", out localUser.Id);

                string birthDay;
                // DateTime.Parse reads the string using the invariant culture and throws on text it
                // cannot parse.
                if (dictionary.TryGetValue(QUERY_PROPERTY_BIRTHDAY_KEY, out birthDay))
                    localUser.BirthDay = DateTime.Parse(birthDay, CultureInfo.InvariantCulture);

                IDictionary<string, object> tempPicture;
                if (dictionary.TryGetValue("picture", out tempPicture))
                {
                    IDictionary<string, object> tempData;

                    if (tempPicture.TryGetValue("data", out tempData))
                    {
                        tempData.TryGetValue("url", out localUser.PictureUrl);
                    }
                }

                // The location field is an object, and only its "name" is kept.
                IDictionary<string, object> tempLocation;
                if (dictionary.TryGetValue(QUERY_PROPERTY_LOCATION_KEY, out tempLocation))
                {
                    tempLocation.TryGetValue("name", out localUser.Location);
                }

                DispatchOnUserDataLoadedSuccessEvent();
            }
        }

        private void DispatchOnUserDataLoadedSuccessEvent()
        {
            if (onLocalUserLoadedSuccessEvent != null)
                onLocalUserLoadedSuccessEvent(localUser);
        }

        private void DispatchOnUserDataLoadedFailEvent(IResult result)
        {
            if (onLocalUserLoadFailEvent != null)
                onLocalUserLoadFailEvent(result);
        }

        /// <summary>
        /// Runs once FB.Init completes; DoAfterLogin runs here only for a session the SDK already
        /// holds, and new logins go through Login instead.
        /// </summary>
        protected virtual void FacebookInitialized()
        {
            global::Facebook.Unity.FB.ActivateApp();

            if (global::Facebook.Unity.FB.IsLoggedIn)
                DoAfterLogin();
        }

        /// <summary>
        /// Does nothing when not logged in. Without loaded friends it chains a friends load first,
        /// because GenerateLeaderboard builds its rows from the friends list.
        /// </summary>
        public virtual void LoadScores()
        {
            if (!IsLoggedIn())
                return;

            if (!areFriendsLoaded)
            {
                // Removing before adding keeps each handler subscribed at most once when
                // LoadScores is called several times before friends arrive.
                OnFriendsLoadedSuccessEvent -= LoadScoresAfterFriends;
                OnFriendsLoadedSuccessEvent += LoadScoresAfterFriends;
                OnFriendsLoadFailEvent -= LoadFriendsFail;
                OnFriendsLoadFailEvent += LoadFriendsFail;
                LoadFriends();
            }
            else
            {
                QueryFacebookScores();
            }
        }

        /// <summary>
        /// Drops both chained handlers so a later friends load started elsewhere does not trigger a
        /// score query.
        /// </summary>
        private void LoadFriendsFail(IResult response)
        {
            OnFriendsLoadedSuccessEvent -= LoadScoresAfterFriends;
            OnFriendsLoadFailEvent -= LoadFriendsFail;
        }

        /// <summary>
        /// Unsubscribes itself first, so later friends loads do not query scores again through this
        /// handler.
        /// </summary>
        private void LoadScoresAfterFriends(List<FacebookUser> facebookUsers)
        {
            OnFriendsLoadedSuccessEvent -= LoadScoresAfterFriends;
            QueryFacebookScores();
        }

        /// <summary>
        /// Throttles score requests: while fewer than minimumScoreRetrieveInterval seconds have
        /// passed since the last response, the call returns silently and no score event is raised.
        /// </summary>
        private void QueryFacebookScores()
        {
            var interval = (DateTime.Now - lastScoresRetrievedTime).TotalSeconds;

            if (interval < minimumScoreRetrieveInterval)
                return;

            var query = string.Format(QUERY_GET_SCORES, QUERY_PROPERTY_FRIENDS_LIMIT);
            global::Facebook.Unity.FB.API(query, global::Facebook.Unity.HttpMethod.GET, ParseScoresData);
        }

        private void ParseScoresData(IGraphResult result)
        {
            // Stamped before the error check, so a failed fetch also starts a new waiting
            // interval.
            lastScoresRetrievedTime = DateTime.Now;

            if (!string.IsNullOrEmpty(result.Error))
            {
                DispatchOnScoresLoadedFailEvent(result);
            }
            else
            {
                // Cleared only on success, so after an error the previous scores stay in place.
                scores.Clear();

                object tempArray;

                if (result.ResultDictionary.TryGetValue("data", out tempArray))
                {
                    var list = (List<object>)tempArray;
                    foreach (var obj in list)
                    {
                        var dictionary = (IDictionary<string, object>)obj;
                        var userScore = new FacebookUserScore();

                        IDictionary<string, object> tempUser;
                        string userId;

                        // An entry with no user id is still added, with a null Id that matches no
                        // friend in GetScoreForID.
                        if (dictionary.TryGetValue("user", out tempUser)
                            && tempUser.TryGetValue("id", out userId))
                        {
                            userScore.Id = userId;
                        }

                        long score;
                        dictionary.TryGetValue("score", out score);
                        userScore.Score = score;
                        scores.Add(userScore);
                    }
                }

                GenerateLeaderboard();
                DispatchOnScoresLoadedSuccessEvent();
            }
        }

        /// <summary>
        /// Sets Score on the cached friend objects themselves, since the leaderboard holds the same
        /// instances as friends and localUser.
        /// </summary>
        protected virtual void GenerateLeaderboard()
        {
            leaderboard.Clear();

            for (var i = 0; i < friends.Count; i++)
            {
                var user = friends[i];
                // Despite its name this holds the friend's score, and it is 0 for a friend with no
                // score entry.
                var id = GetScoreForID(user.Id);

                user.Score = id;
                leaderboard.Add(user);
            }

            // The local user is always added last, before sorting, so it appears in the
            // leaderboard even with no score entry.
            if (localUser != null)
            {
                localUser.Score = GetScoreForID(localUser.Id);
                leaderboard.Add(localUser);
            }

            // Sorts from highest to lowest: friends A at 50 and B with no entry (0) plus the local
            // user at 120 give 120, 50, 0. List.Sort is not stable, so equal scores can come out
            // in any order.
            leaderboard.Sort((a, b) => b.Score.CompareTo(a.Score));
        }

        /// <summary>
        /// Searches only the cached friends, not the local user, and returns null when no id
        /// matches.
        /// </summary>
        public FacebookUser GetFacebookUserByID(string targetID)
        {
            for (var i = 0; i < CachedFriends.Count; i++)
            {
                var facebookUser = CachedFriends[i];
                if (facebookUser.Id.Equals(targetID))
                    return facebookUser;
            }

            return null;
        }

        /// <summary>
        /// Returns the first matching entry, or 0 when none matches, so a missing score and a real
        /// zero look the same.
        /// </summary>
        protected long GetScoreForID(string id)
        {
            for (var i = 0; i < scores.Count; i++)
            {
                var userScore = scores[i];
                if (string.Equals(id, userScore.Id))
                    return userScore.Score;
            }

            return 0;
        }

        /// <summary>
        /// Reports whether a match was found; on a miss targetUser is a new, unlinked
        /// FacebookUserScore.
        /// </summary>
        private bool GetFacebookUserScoreById(string id, out FacebookUserScore targetUser)
        {
            for (var i = 0; i < scores.Count; i++)
            {
                var friend = scores[i];

                if (!string.Equals(id, friend.Id))
                    continue;

                targetUser = friend;
                return true;
            }

            targetUser = new FacebookUserScore();
            return false;
        }

        /// <summary>
        /// Only changes an entry that already exists; an unknown id adds nothing to scores.
        /// </summary>
        protected void SetScoreForID(string id, long score)
        {
            FacebookUserScore user;

            if (GetFacebookUserScoreById(id, out user))
                user.Score = score;
        }

        /// <summary>
        /// Passes the rebuilt leaderboard, not the raw scores list, to handlers.
        /// </summary>
        protected virtual void DispatchOnScoresLoadedSuccessEvent()
        {
            if (onScoresLoadedSuccessEvent != null)
                onScoresLoadedSuccessEvent(leaderboard);
        }

        private void DispatchOnScoresLoadedFailEvent(IResult result)
        {
            if (onScoresLoadFailEvent != null)
                onScoresLoadFailEvent(result);
        }
    }
}
