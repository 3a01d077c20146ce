// Stand-in for JsonFx (not served by a registry): Serialize hands on to LitJson.
using LitJson;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonMapper.ToJson(value);
		}
	}
}
