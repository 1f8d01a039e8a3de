/*
 * Wraps a VK SDK behind a mediator that drives login, a one-time hard-currency login reward,
 * friend lists, invites and patrol group membership, and reports each outcome through
 * parameterless events. Init hooks the SDK's logout event, starts SDK initialization and restores
 * the cached player JSON and group ids from PlayerPrefs. Once init succeeds with an existing
 * session, it re-requests friends, groups and player info, the same three requests sent after a
 * fresh login. Player info comes back as users.get JSON, which is parsed into a PlayerInfo, cached
 * raw in PlayerPrefs and pushed into the ad wrapper's user settings. The user id and reward flag
 * live in VKMediationData, which saves the game on every write.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Warning;
using DRARITEC.VK;
using Newtonsoft.Json.Linq;
using UnityDI;
using UnityEngine;
using DRARITEC.AppodealAds;

namespace DRARITEC.Patrol.VK
{
	public class VKMediation : IVKMediation
    {
        /// <summary>
        /// All events are raised through Notify and carry no data, so listeners read results back
        /// through GetCurrentUser, GetFriendsToInvite or JoinedPatrolGroup.
        /// </summary>
        public event Action LoginSucceeded;
        public event Action LoginCancelled;
        public event Action LoginFailed;

        public event Action UserLoggedOut;

        public event Action FriendsReceived;
        public event Action InviteSucceeded;
        public event Action InviteFailed;

        public event Action CurrentUserReceived;

        public event Action UserGroupsUpdated;
        public event Action PatrolGroupJoined;
        public event Action PatrolGroupFailed;

        private const string InviteText = "Присоединяйтесь ко мне в игре \"Сказочный патруль\"!";
        private const int AppId = 0;
        private const int GroupId = 131738248;
        private const string GroupUrl = "https://community.example/game_group";
        private const string VkGamesUrl = "https://vk.com/vkgames";

        /// <summary>
        /// Amount of hard currency granted on a successful login while MediatorData.RewardReceived
        /// is still false.
        /// </summary>
        private const int RewardForLoginHard = 100;

        [Dependency]
        public IVKMediatorData MediatorData { private get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        [Dependency]
        public IVKSdk VKSdk { private get; set; }

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public RewardMediator RewardMediator { private get; set; }

        [Dependency]
        public AuthorizeVkMediator AuthorizeVkMediator { private get; set; }

        [Dependency]
        public AllertHelper Alert { private get; set; }

        [Dependency]
        public AppodealWrapper Appodeal { private get; set; }

        public bool LoggedIn
        {
            get { return VKSdk.IsLoggedIn(); }
        }

        public bool JoinedPatrolGroup
        {
            // Reads only the cached list, which is filled by the groups request, by PlayerPrefs
            // restore or by a successful join; no network call is made here.
            get { return _groups.Contains(GroupId); }
        }

        private UserInfo[] _friends;
        private PlayerInfo _currentUser;
        private List<int> _groups = new List<int>();

        private const string VkGroupsKey = "VK_Groups";
        private const string VkPlayerKey = "VK_Player";

        public void Init()
        {
            VKSdk.UserLoggedOut += OnUserLoggedOut;
            VKSdk.Init(AppId).Subscribe(OnInitFinished);
            // Runs synchronously right after Init is requested, so cached user and group data are
            // available before the SDK's init callback arrives.
            RestoreDatаFromPlayerPrefs();
        }

        /// <summary>
        /// Запуск процесса логина
        /// </summary>
        public void StartLogin()
        {
            // Players who never got the reward see the authorize dialog first; players already
            // rewarded go straight to the SDK login.
            if (!MediatorData.RewardReceived)
            {
                AskForLogin();
            }
            else
            {
                OnJoinVkClicked();
            }
        }

        /// <summary>
        /// Спрашиваем разрешения у игрока на микроблог вк
        /// </summary>
        private void AskForLogin()
        {
            Debug.Log("Ask for login");
            // Removing the handlers before adding them keeps each attached once, even when this
            // runs repeatedly, so one click does not start several logins.
            AuthorizeVkMediator.JoinClicked -= OnJoinVkClicked;
            AuthorizeVkMediator.CloseClicked -= OnAuthorizeVkClosed;
            AuthorizeVkMediator.JoinClicked += OnJoinVkClicked;
            AuthorizeVkMediator.CloseClicked += OnAuthorizeVkClosed;
            AuthorizeVkMediator.Show();
        }

        private void OnAuthorizeVkClosed()
        {
            // Detaching here means a closed dialog no longer routes clicks to this mediator until
            // AskForLogin attaches the handlers again.
            AuthorizeVkMediator.JoinClicked -= OnJoinVkClicked;
            AuthorizeVkMediator.CloseClicked -= OnAuthorizeVkClosed;
            Notify(LoginCancelled);
        }

        /// <summary>
        /// Нажимаем войти в сообщество
        /// </summary>
        private void OnJoinVkClicked()
        {
            // Being offline is reported as LoginCancelled rather than LoginFailed, so listeners
            // see the same event as when the dialog is closed.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Alert.ShowNoInternet();
                Notify(LoginCancelled);
                return;
            }
            VKSdk.Login(327682).Subscribe(OnLoginFinished);
        }

        public void Logout()
        {
            VKSdk.Logout();
        }

        public void RequestFriends()
        {
            VKSdk.RequestFriends().Subscribe(OnRequestFriendsFinished);
        }

        public void SendInvite(string vkid)
        {
            VKSdk.InviteFriend(vkid, InviteText).Subscribe(OnInviteFinished);
        }

        public PlayerInfo GetCurrentUser()
        {
            // Returns null whenever the SDK session is gone, even if a cached user is still held.
            if (!LoggedIn)
            {
                return null;
            }
            return _currentUser;
        }

        private void OnInviteFinished(IRequest request)
        {
            if (request.Success)
            {
                Notify(InviteSucceeded);
            }
            else
            {
                Notify(InviteFailed);
            }
        }

        public IEnumerable<UserInfo> GetFriendsToInvite()
        {
            // Null until the first successful friends request, and again after logout.
            return _friends;
        }

        public void JoinPatrolGroup()
        {
            VKSdk.JoinGroup(GroupId).Subscribe(OnJoinFinished);
        }

        public void VisitVkGames()
        {
            Application.OpenURL(VkGamesUrl);
        }

        public void VisitPatrolGroup()
        {
            Application.OpenURL(GroupUrl);
        }

        private void Notify(Action evnt)
        {
            // The null check covers events that have no subscribers.
            if (evnt != null)
                evnt();
        }

        private void OnJoinFinished(IRequest<int> request)
        {
            if (request.Success)
            {
                // Adding the id locally makes JoinedPatrolGroup true at once; the list is written
                // to PlayerPrefs only when the next groups request stores it.
                _groups.Add(GroupId);
                Notify(PatrolGroupJoined);
            }
            else
            {
                Notify(PatrolGroupFailed);
            }
        }

        private void OnRequestFriendsFinished(IRequest<UserInfo[]> request)
        {
            // A failed request raises no event and leaves the previous friend list in place.
            if (request.Success)
            {
                _friends = request.Result;
                Notify(FriendsReceived);
            }
        }

        private void OnLoginFinished(IRequest<VKAccessToken> request)
        {
            if (request.Success)
            {
                var token = request.Result;
                // The id is stored first; RewardReceived is then set in both branches. Example:
                // the first login gains 100 Hard and shows a reward of {"Hard":100}, and a later
                // login skips both, because the flag is saved through the save controller.
                MediatorData.VKUserId = token.UserId;
                if (!MediatorData.RewardReceived)
                {
                    var hardReward = RewardForLoginHard;
                    CurrencyModel.GainCurrency(RewardForLoginHard, CurrencyType.Hard);
                    RewardMediator.InitReward(new Dictionary<string, int>() { { "Hard", hardReward } });
                }
                MediatorData.RewardReceived = true;
                Notify(LoginSucceeded);

                // The three requests run independently, so their callbacks and events may arrive
                // in any order after LoginSucceeded.
                VKSdk.RequestFriends().Subscribe(OnRequestFriendsFinished);
                VKSdk.RequestGroups().Subscribe(OnRequestGroupsFinished);
                RequestPlayerInfo(token.UserId).Subscribe(OnGetPlayerInfoFinished);
            }
            else
            {
                Notify(LoginFailed);
            }
        }

        private IRequest<string> RequestPlayerInfo(string userId)
        {
            // The users.get parameters are built as a JSON string, with userId placed unquoted
            // inside the user_ids array.
            var request = "{\"user_ids\":[" + userId + "], \"fields\":[\"first_name\",\"last_name\",\"photo_50\",\"bdate\",\"interests\",\"occupation\",\"personal\",\"relation\",\"sex\"]}";
            return VKSdk.SendRequest("users.get", request, 0);
        }

        private void OnGetPlayerInfoFinished(IRequest<string> request)
        {
            if (request.Success)
            {
                // The raw JSON is stored rather than the parsed object, so
                // RestoreDatаFromPlayerPrefs reparses it through the same ParsePlayerInfo path.
                _currentUser = ParsePlayerInfo(request.Result);

                StoreUserToPlayerPrefs(request.Result);

                SetAppodealUserSettings();

                Notify(CurrentUserReceived);
            }
        }
     
        private void OnRequestGroupsFinished(IRequest<int[]> request)
        {
            if (request.Success)
            {
                // The server result replaces the whole list and is persisted before listeners are
                // notified.
                _groups = request.Result.ToList();
                StoreGroupsToPlayerPrefs();
                Notify(UserGroupsUpdated);
            }
        }

        private void OnInitFinished(IRequest req)
        {
            if (!req.Success)
            {
                // A failed init is retried by calling Init again with this same handler, so this
                // method runs once per attempt until one succeeds.
                VKSdk.Init(AppId).Subscribe(OnInitFinished);
                return;
            }

            // Without an existing session, nothing is refreshed until StartLogin produces a login.
            if (LoggedIn)
            {
                RestoreDatаFromPlayerPrefs();
                VKSdk.RequestFriends().Subscribe(OnRequestFriendsFinished);
                VKSdk.RequestGroups().Subscribe(OnRequestGroupsFinished);
                RequestPlayerInfo(VKSdk.GetAccessToken().UserId).Subscribe(OnGetPlayerInfoFinished);
            }
        }

		private void OnUserLoggedOut()
        {
            // Setting VKUserId writes through the save controller. RewardReceived is left
            // untouched, so logging in again grants no second reward.
            MediatorData.VKUserId = null;
            _friends = null;
            _currentUser = null;
            _groups.Clear();
            ClearDataInPlayerPrefs();
            Notify(UserLoggedOut);
        }

        private void StoreUserToPlayerPrefs(string json)
        {
            Debug.Log("[VK] Saving player info: " + json);

            PlayerPrefs.SetString(VkPlayerKey, json);
            PlayerPrefs.Save();
        }

        private void StoreGroupsToPlayerPrefs()
        {
            // Ids are joined with commas; for example, [5, 12] becomes "5,12". Aggregate without a
            // seed needs at least one item, so an empty list is stored as an empty string, which
            // the restore step skips.
            if (_groups.Any())
                PlayerPrefs.SetString(VkGroupsKey, _groups.Select(v => v.ToString()).Aggregate((a, b) => a + "," + b));
            else
                PlayerPrefs.SetString(VkGroupsKey, "");
            PlayerPrefs.Save();
        }

        private void RestoreDatаFromPlayerPrefs()
        {
            if (PlayerPrefs.HasKey(VkPlayerKey))
            {
                var str = PlayerPrefs.GetString(VkPlayerKey);

                Debug.Log("[VK] Restoring player info: " + str);

                _currentUser = ParsePlayerInfo(str);

                SetAppodealUserSettings();
            }

            if (PlayerPrefs.HasKey(VkGroupsKey))
            {
                var str = PlayerPrefs.GetString(VkGroupsKey);
                // Example: "5,12" restores [5, 12]. With "5,x", Int32.Parse throws before the
                // assignment, so the error is logged and the previous _groups stays in place.
                if (!String.IsNullOrEmpty(str))
                {
                    try
                    {
						String[] items = str.Split(',');
                        _groups = items.Select(t => Int32.Parse(t)).ToList();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("[VK] Can't parse user groups: " + e);
                    }
                }
            }
        }

        private void SetAppodealUserSettings()
        {
            // Each setting is pushed only when its field is present; birthday and interests go
            // through as raw strings, while the others are mapped through AppodealVkHelper.
            if (_currentUser == null)
                return;

            if (_currentUser.Birthday != null)
                Appodeal.UserSettings.setBirthday(_currentUser.Birthday);

            if (_currentUser.Sex != null)
                Appodeal.UserSettings.setGender(AppodealVkHelper.GetGender(_currentUser.Sex));

            if (_currentUser.Occupation != null)
                Appodeal.UserSettings.setOccupation(AppodealVkHelper.GetOccupation(_currentUser.Occupation));

            if (_currentUser.Relation != null)
                Appodeal.UserSettings.setRelation(AppodealVkHelper.GetRelation(_currentUser.Relation));

            if (_currentUser.Alcohol != null)
                Appodeal.UserSettings.setAlcohol(AppodealVkHelper.GetAlcohol(_currentUser.Alcohol));

            if (_currentUser.Smoking != null)
                Appodeal.UserSettings.setSmoking(AppodealVkHelper.GetSmoking(_currentUser.Smoking));

            if (_currentUser.Interests != null)
                Appodeal.UserSettings.setInterests(_currentUser.Interests);
        }

        private PlayerInfo ParsePlayerInfo(string str)
        {
            Debug.Log("Player json received: " + str);
            
            // Expects an object holding a "response" array and uses only its first element;
            // without "response", null is returned, which GetCurrentUser passes on and
            // SetAppodealUserSettings skips.
            var obj = JObject.Parse(str);

            JToken result;
            var success = obj.TryGetValue("response", out result);
            if (!success)
            {
                Debug.Log("No response found");
                return null;
            }
            
            var array = result.Children();
            var t = array.First();
            var info = new PlayerInfo
            {
                Id = t.Value<string>("id"),
                FirstName = t.Value<string>("first_name"),
                LastName = t.Value<string>("last_name"),
                AvatarUrl = t.Value<string>("photo_50"),
                Birthday = t.Value<string>("bdate"),
                Interests = t.Value<string>("interests"),
                Relation = t.Value<string>("relation"),
                Sex = t.Value<string>("sex"),
            };

            // Occupation is taken from the nested object's "type" field, and smoking and alcohol
            // come from the nested "personal" object; either object may be absent.
            var occupation = t.Value<JObject>("occupation");
            if (occupation != null)
                info.Occupation = occupation.Value<string>("type");
            
            var personal = t.Value<JObject>("personal");
            if (personal != null)
            {
                info.Smoking = personal.Value<string>("smoking");
                info.Alcohol = personal.Value<string>("alcohol");
            }

            return info;
        }

        private void ClearDataInPlayerPrefs()
        {
            // Removing both keys means the next Init restores no cached user or groups.
            PlayerPrefs.DeleteKey(VkPlayerKey);
            PlayerPrefs.DeleteKey(VkGroupsKey);
        }
    }

    /// <summary>
    /// Keeps VK login state in the saved game state, not in PlayerPrefs. Every setter calls
    /// SaveGame, so a login that sets VKUserId and then RewardReceived saves the game twice.
    /// </summary>
    public class VKMediationData : IVKMediatorData
    {
        [Dependency]
        public ISaveController SaveController { get; set; }

        public string VKUserId
        {
            get { return SaveController.GameState.LastVKUserIdUsed; }
            set
            {
                SaveController.GameState.LastVKUserIdUsed = value;
                SaveController.SaveGame();
            }
        }

        public bool RewardReceived
        {
            get { return SaveController.GameState.VKRewardReceived; }
            set
            {
                SaveController.GameState.VKRewardReceived = value;
                SaveController.SaveGame();
            }
        }
    }
}
