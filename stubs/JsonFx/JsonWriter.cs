// Stand-in for JsonFx's JsonWriter (JsonFx.Json): writes an object as JSON text through Newtonsoft.Json.
namespace JsonFx.Json
{
    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }
    }
}
