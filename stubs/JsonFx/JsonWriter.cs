// Stand-in for JsonFx.Json (JsonFx.NET): JsonWriter.Serialize hands on to LitJson, which the game also uses.
namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return LitJson.JsonMapper.ToJson(value);
		}
	}
}
