/*
 * Deserializes JSON text into T with Json.NET, throwing ArgumentException on a null or empty
 * string instead of returning a default value.
 */
using System;
using Newtonsoft.Json;

namespace UserSoftware
{
	public static class Unmarshaller<T>
	{
		public static T Unmarshal(string json)
		{
			if (string.IsNullOrEmpty(json)) throw new ArgumentException("The json string is null or empty.");
			return JsonConvert.DeserializeObject<T>(json);
		}

	}
}
