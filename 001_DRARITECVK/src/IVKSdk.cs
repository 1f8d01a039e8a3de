using System;

namespace DRARITEC.VK
{
    /// <summary>
    /// The VK SDK as the game sees it; VKAndroid, VKIos and VKSdkEditor are its back ends.
    /// </summary>
    public interface IVKSdk
    {
        event Action UserLoggedOut;

        IRequest Init(int appId);

        bool IsLoggedIn();

        VKAccessToken GetAccessToken();

        IRequest<VKAccessToken> Login(int scopeFlags);

        void Logout();

        IRequest<UserInfo> RequestCurrentUserInfo();

        IRequest<UserInfo[]> RequestFriends();

        IRequest<string> InviteFriend(string userId, string inviteText);

        IRequest<int[]> RequestGroups();

        IRequest<int> JoinGroup(int groupId);

        IRequest<string> SendRequest(string method, string parametersJson, int retryCount);
    }
}
