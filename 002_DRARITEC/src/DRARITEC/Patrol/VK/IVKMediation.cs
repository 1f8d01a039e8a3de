/*
 * VK social network contract covering login, friends, invites and community group actions, plus
 * two Visit methods.
 */
using System;
using System.Collections.Generic;
using DRARITEC.VK;

namespace DRARITEC.Patrol.VK
{
    public interface IVKMediation
    {
        /// <summary>
        /// Every event is an Action with no arguments, so handlers read any data through LoggedIn,
        /// JoinedPatrolGroup, GetCurrentUser or GetFriendsToInvite.
        /// </summary>
        event Action LoginFailed;
        event Action LoginCancelled;
        event Action LoginSucceeded;
        event Action UserLoggedOut;

        event Action FriendsReceived;
        event Action InviteSucceeded;
        event Action InviteFailed;
        event Action CurrentUserReceived;

        event Action UserGroupsUpdated;
        event Action PatrolGroupJoined;
        event Action PatrolGroupFailed;

        bool LoggedIn { get; }
        bool JoinedPatrolGroup { get; }

        void Init();
        void StartLogin();
        void Logout();
        void RequestFriends();
        /// <summary>
        /// Takes the invitee's VK id as a string.
        /// </summary>
        void SendInvite(string vkid);

        void JoinPatrolGroup();

        PlayerInfo GetCurrentUser();
        IEnumerable<UserInfo> GetFriendsToInvite();

        void VisitVkGames();
        void VisitPatrolGroup();
    }
}
