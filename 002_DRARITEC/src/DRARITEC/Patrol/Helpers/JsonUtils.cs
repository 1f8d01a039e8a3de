/*
 * Serialises and deserialises JSON with one shared settings object. Auto type names write $type
 * only where the runtime type differs from the declared type. MissingMemberHandling.Error makes
 * deserialising throw on any JSON member the target type lacks. Simple assembly names and the
 * invariant culture keep the output the same on every device.
 */
using Newtonsoft.Json;
using System.Globalization;

namespace DRARITEC.Patrol.Helpers
{
    public static class JsonUtils
    {
        static readonly JsonSerializerSettings settings;

        static JsonUtils ()
        {
            settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                MissingMemberHandling = MissingMemberHandling.Error,
                TypeNameAssemblyFormat = global::System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
                DefaultValueHandling = DefaultValueHandling.Include,
                NullValueHandling = NullValueHandling.Include,
                Culture = CultureInfo.InvariantCulture
            };
        }

        public static string GetJsonString(object input)
        {
            return  JsonConvert.SerializeObject(input, settings);
        }

        public static T GetObjectFromJson<T>(string input)
        {
            return JsonConvert.DeserializeObject<T>(input, settings);
        }
    }
}
