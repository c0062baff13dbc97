using LitJson;

/// <summary>
/// JSON text to objects, through LitJson.
/// </summary>
public static class MyJson
{
	public static JsonData ToObject(string json)
	{
		return JsonMapper.ToObject(json);
	}

	public static T ToObject<T>(string json)
	{
		return JsonMapper.ToObject<T>(json);
	}
}
