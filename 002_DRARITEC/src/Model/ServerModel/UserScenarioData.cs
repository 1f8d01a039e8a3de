/*
 * Record carrying a Scenarios string alongside the inherited user id.
 */
using Newtonsoft.Json.Linq;

namespace Model.ServerModel
{
    public class UserScenarioData : UserData
    {
        public string Scenarios;
    }
}
