/*
 * A user record that adds a registration time to the id.
 */
using System;

namespace Model.ServerModel
{
    public class User : UserData
    {
        public DateTime RegistrationTime;
    }

}
