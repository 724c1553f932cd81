// Stand-in for JsonFx's JsonReader (JsonFx.Json): reads JSON text into a T through Newtonsoft.Json.
namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        }
    }
}
