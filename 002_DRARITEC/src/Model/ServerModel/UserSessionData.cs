/*
 * Last session time for a user; TaskManager fills it with UTC now.
 */
using System;

namespace Model.ServerModel
{
    public class UserSessionData : UserData
    {
        public DateTime LastSessionTime;
    }
}
