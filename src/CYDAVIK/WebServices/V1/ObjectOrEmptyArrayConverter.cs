/*
 * Reads a JSON value that the server sends either as an object of type T or, when it has nothing,
 * as an empty array (as PHP encodes an empty map): the array reads as null, the object as T.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json.Converters
{
    public class ObjectOrEmptyArrayConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            if ((token.Type == JTokenType.Array && !token.HasValues) || token.Type == JTokenType.Null)
            {
                return null;
            }
            return token.ToObject(objectType, serializer);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
