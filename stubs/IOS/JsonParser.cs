// Stand-in for the iOS SDK's JSON helper (JsonParser): objects come back as Dictionary<string, object>,
// arrays as List<object>, strings, numbers and booleans as themselves. LitJson does the parsing.
using System.Collections.Generic;
using LitJson;

public static class JsonParser
{
	public static object Deserialize(string json)
	{
		return ToObject(JsonMapper.ToObject(json));
	}

	static object ToObject(JsonData data)
	{
		if (data == null)
			return null;
		if (data.IsObject)
		{
			Dictionary<string, object> map = new Dictionary<string, object>();
			foreach (string key in data.Keys)
				map[key] = ToObject(data[key]);
			return map;
		}
		if (data.IsArray)
		{
			List<object> list = new List<object>();
			for (int i = 0; i < data.Count; i++)
				list.Add(ToObject(data[i]));
			return list;
		}
		if (data.IsString) return (string)data;
		if (data.IsBoolean) return (bool)data;
		if (data.IsInt) return (int)data;
		if (data.IsLong) return (long)data;
		return (double)data;
	}
}
