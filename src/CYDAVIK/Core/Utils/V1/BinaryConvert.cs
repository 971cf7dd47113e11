/*
 * Round-trips objects through BinaryFormatter and byte arrays. Serialize throws
 * SerializationException when the object graph holds a type not marked [Serializable], and
 * Deserialize throws InvalidCastException when the bytes hold something other than T.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace CYDAVIK.Core.Utils.V1
{
    public static class BinaryConvert
    {
        public static byte[] Serialize<T>(T objectToSerialize)
        {
            var binFormatter = new BinaryFormatter();
            var memStream = new MemoryStream();
            binFormatter.Serialize(memStream, objectToSerialize);
            return memStream.ToArray();
        }

        public static T Deserialize<T>(byte[] byteArrayToDeserialize)
        {
            var binFormatter = new BinaryFormatter();
            using (var memStream = new MemoryStream(byteArrayToDeserialize))
            {
                return (T)binFormatter.Deserialize(memStream);
            }
        }
    }
}
