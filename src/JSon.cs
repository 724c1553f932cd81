using System.Collections.Generic;

/// <summary>
/// Json 처리
/// </summary>
public class Json
{
    /// <summary>
    /// Dictionary 를 Json으로
    /// </summary>
    /// <param name="dic"></param>
    /// <returns></returns>
    public static string Write(object dic)
    {
        // Serialization and parsing are done by JsonFx, and its exceptions are not caught here.
        return JsonFx.Json.JsonWriter.Serialize(dic);
    }

    /// <summary>
    /// Json 을 Dictionary 로
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="json"></param>
    /// <returns></returns>
    public static T Read<T>(string json)
    {
        return JsonFx.Json.JsonReader.Deserialize<T>(json);
    }
}
