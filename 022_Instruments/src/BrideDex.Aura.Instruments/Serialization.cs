using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BrideDex.Aura.Instruments
{
    public class Serialization
    {
        /// <summary>
        /// Returns null when the JSON reads as some type other than T. A null json throws before
        /// any parsing.
        /// </summary>
        public static T FromJSON<T>(string json) where T : class
        {
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                var ser = new DataContractJsonSerializer(typeof(T));
                return ser.ReadObject(ms) as T;
            }
        }

        public static string ToJSON<T>(T obj) where T : class
        {
            var ser = new DataContractJsonSerializer(typeof(T));
            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, obj);
                // The serializer writes UTF-8, so the bytes are decoded with the same encoding.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
