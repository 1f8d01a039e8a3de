/*
 * Record holding a Scenarios string and the user id.
 */
using Newtonsoft.Json.Linq;

namespace Model.ServerModel
{
    public class UserQuestData : UserData
    {
        public string Scenarios;
    }
}
