using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;

namespace BrideDex.Aura.Instruments.HTTP
{
    public class WebApiClient
    {
        private readonly string url;
        public WebApiClient(string url)
        {
            this.url = url;
        }
        public R Post<T, R>(T data, bool validateSSL)
        {
            var result = CreateClient(validateSSL).PostAsJsonAsync(url, data).Result;

            return JsonConvert.DeserializeObject<R>(result.Content.ReadAsStringAsync().Result);
        }

        private HttpClient CreateClient(bool validateSSL)
        {
            // without validation only this client accepts every server certificate, not the whole process
            var handler = new HttpClientHandler();
            if (!validateSSL)
            {
                handler.ServerCertificateCustomValidationCallback = delegate { return true; };
            }
            return new HttpClient(handler)
            {
                BaseAddress = new Uri(url),
                DefaultRequestHeaders = { Accept = { new MediaTypeWithQualityHeaderValue("application/json") } }
            };
        }
    }
}
