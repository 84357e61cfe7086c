using System.Collections.Generic;

// Values handed from one level to the next (they outlive the level's objects)
public static class Params
{
	static Dictionary<string, object> values = new Dictionary<string, object>();

	public static void Put(string key, object value)
	{
		values[key] = value;
	}

	public static T Get<T>(string key)
	{
		object value;
		if (values.TryGetValue(key, out value) && value is T)
			return (T)value;
		return default(T);
	}

	public static void Delete(string key)
	{
		values.Remove(key);
	}
}
