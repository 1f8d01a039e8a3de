/*
 * Turns JSON response strings into UserInfo objects or group ids. Each public parser reads the
 * whole string as a JSON object and returns null when it has no "response" property, so callers
 * must treat null as failure. User parsing goes through one shared per-user routine that turns an
 * unreadable user into null instead of throwing.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;
using UnityEngine;


namespace DRARITEC.VK
{
    //helper to parse responses from vk.com
    internal static class VKHelper
    {
        public static IEnumerable<UserInfo> ParseUserInfos(string htmlData)
        {
            var obj = JObject.Parse(htmlData);

            JToken response;
            if (!obj.TryGetValue("response", out response)) { return null; }

            // The user list is expected under "items" inside response.
            var items = response.Value<JToken>("items");
            var tokens = items.Values<JToken>();
            var result = new List<UserInfo>();
            foreach (var token in tokens)
            {
                var user = ParseUserInfo(token);
                // Users that fail to parse are dropped, so the list can be shorter than items.
                if (user != null) { result.Add(user); } 
            }

            return result;
        }

        public static UserInfo ParseCurrentUserInfo(string htmlData)
        {
            var obj = JObject.Parse(htmlData);

            JToken response;
            if (!obj.TryGetValue("response", out response)) { return null; }

            // Response is treated as a container whose first child is the current user; First
            // throws if it is empty.
            var values = response.Values<JToken>();
            var token = values.First();
            return ParseUserInfo(token);
        }

        static UserInfo ParseUserInfo(JToken token)
        {
            // Any exception while reading fields is logged and turned into null.
            try
            {
                var user = new UserInfo
                {
                    Id = token.Value<string>("id"),
                    FirstName = token.Value<string>("first_name"),
                    LastName = token.Value<string>("last_name"),
                    AvatarUrl = token.Value<string>("photo_50")
                };

                return user;
            }
            catch (System.Exception)
            {
                Debug.LogError("Can't parse: " + token.ToString());
                return null;
            }
        }

        //Groups
        public static IEnumerable<int> ParseGroups(string json)
        {
           
            var obj = JObject.Parse(json);

            JToken response;
            if (!obj.TryGetValue("response", out response)) { return null; }

            var items = response.Value<JToken>("items");
            // ToList converts every item to int now, so conversion errors surface here rather than
            // during later enumeration.
            return items.Values<int>().ToList();
        }
    }
}
