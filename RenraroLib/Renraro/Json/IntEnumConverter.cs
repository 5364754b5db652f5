using System;
using Newtonsoft.Json;

namespace Renraro.Json
{
	/// <summary>
	/// Writes an enum (also a flags combination) as its integer value; reads an integer or a name.
	/// </summary>
	public class IntEnumConverter<T> : JsonConverter where T : struct, Enum
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(T) || Nullable.GetUnderlyingType(objectType) == typeof(T);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value == null)
				writer.WriteNull();
			else
				writer.WriteValue(Convert.ToInt64(value));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			if (reader.TokenType == JsonToken.String)
				return Enum.Parse(typeof(T), (string)reader.Value, true);
			return Enum.ToObject(typeof(T), Convert.ToInt64(reader.Value));
		}
	}
}
