// Stand-in for Prime31's Json helper: encode and decode handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace Prime31
{
	public static class Json
	{
		public static string encode(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public static T decode<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
