/*
 * Reads the signed-in user's token and profile fields straight from native getters, building a new
 * object on each call with no caching.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace DRARITEC.VK.iOS
{
    internal static class IosHelper
    {
        [DllImport("__Internal", EntryPoint = "_vk_getUserFirstName")]
        private static extern string _vk_getUserFirstName();

        [DllImport("__Internal", EntryPoint = "_vk_getUserLastName")]
        private static extern string _vk_getUserLastName();

        [DllImport("__Internal", EntryPoint = "_vk_getAvatarUrl")]
        private static extern string _vk_getAvatarUrl();

        [DllImport("__Internal", EntryPoint = "_vk_getUserId")]
        private static extern string _vk_getUserId();

        [DllImport("__Internal", EntryPoint = "_vk_getAccessToken")]
        private static extern string _vk_getAccessToken();

        [DllImport("__Internal", EntryPoint = "_vk_getTokenExpiration")]
        private static extern long _vk_getTokenExpiration();

        public static VKAccessToken GetAccessToken()
        {
            Debug.Log("[VK] Getting access token");

            // Expiration comes back from native code as a long and is narrowed to int by a cast,
            // so values outside int range are not preserved.
            var vkToken = new VKAccessToken()
            {
                UserId = _vk_getUserId(),
                AccessToken = _vk_getAccessToken(),
                Expiration = (int)_vk_getTokenExpiration()
            };

            return vkToken;
        }

        public static UserInfo GetCurrentUserInfo()
        {
            Debug.Log("[VK] Getting current user info");

            // Id reuses the same native user-id getter as the token, and the four fields are
            // fetched in separate native calls rather than as one snapshot.
            var userInfo = new UserInfo()
            {
                Id = _vk_getUserId(),
                FirstName = _vk_getUserFirstName(),
                LastName = _vk_getUserLastName(),
                AvatarUrl = _vk_getAvatarUrl()
            };

            return userInfo;
        }
    }
}
