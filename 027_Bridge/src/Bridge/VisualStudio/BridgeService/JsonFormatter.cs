extern alias Json;

namespace EvviVio.Bridge
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http.Formatting;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;

    using Json::Newtonsoft.Json;

    /// <summary>
    /// Reads and writes JSON with Newtonsoft.Json.dll, so that the JArray a request carries
    /// is the one the Bridge methods take (Mono's Web API has a copy of its own).
    /// </summary>
    public class JsonFormatter : MediaTypeFormatter
    {
        public JsonFormatter()
        {
            SupportedMediaTypes.Add(new MediaTypeHeaderValue("application/json"));
            SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/json"));
        }

        public override bool CanReadType(Type type) => true;

        public override bool CanWriteType(Type type) => true;

        public override async Task<object> ReadFromStreamAsync(Type type, Stream readStream, HttpContentHeaders contentHeaders, IFormatterLogger formatterLogger)
        {
            using (var reader = new StreamReader(readStream, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject(await reader.ReadToEndAsync(), type);
            }
        }

        public override async Task WriteToStreamAsync(Type type, object value, Stream writeStream, HttpContentHeaders contentHeaders, TransportContext transportContext)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            await writeStream.WriteAsync(bytes, 0, bytes.Length);
        }
    }
}
