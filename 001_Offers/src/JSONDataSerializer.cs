/*
 * Converts objects to and from JSON text with Json.NET's default settings.
 */
using Newtonsoft.Json;

public class JSONDataSerializer
{
    public string Serialize(object data)
    {
        return JsonConvert.SerializeObject(data);
    }

    public T Deserialize<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }
}
