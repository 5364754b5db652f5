using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renraro.Model.Actions;

namespace Renraro.Actions
{
    /// <summary>
    /// Reads an action element as a command or a group, by its Type.
    /// </summary>
    public class ActionElementJsonConverter : JsonConverter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new ActionElementJsonConverter() } };

        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ActionElementBase);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var json = JObject.Load(reader);
            var type = json["Type"]?.ToObject<ActionElementType>() ?? ActionElementType.Command;
            ActionElementBase element = type == ActionElementType.Group ? new ActionGroup() : new ActionCommand();
            serializer.Populate(json.CreateReader(), element);
            return element;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
