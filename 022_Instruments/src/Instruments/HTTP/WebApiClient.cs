using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace BrideDex.Aura.Instruments.HTTP
{
    public class WebApiClient
    {
        private readonly string url;
        /// <summary>
        /// ServerCertificateValidationCallback is process-wide. Posts from this class take this
        /// lock so they set and clear it in turn.
        /// </summary>
        private static readonly object callbackLock = new object();
        public WebApiClient(string url)
        {
            this.url = url;
        }
        public R Post<T, R>(T data, bool validateSSL)
        {
            HttpResponseMessage result;
            lock (callbackLock)
            {
                if (!validateSSL)
                {
                    System.Net.ServicePointManager.ServerCertificateValidationCallback =
                        new RemoteCertificateValidationCallback
                        (
                            delegate { return true; }
                        );
                }

                try
                {
                    // Blocks until the response arrives. A new HttpClient is made for each call.
                    result = CreateClient().PostAsJsonAsync(url, data).Result;
                }
                finally
                {
                    // Runs even when the post throws, so the callback is reset to null after every
                    // call that set it.
                    if (!validateSSL)
                    {
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
                    }
                }
            }

            // The body is read and deserialized outside the lock, whatever the status code.
            return JsonConvert.DeserializeObject<R>(result.Content.ReadAsStringAsync().Result);
        }

        private HttpClient CreateClient()
        {
            return new HttpClient
            {
                BaseAddress = new Uri(url),
                DefaultRequestHeaders = { Accept = { new MediaTypeWithQualityHeaderValue("application/json") } }
            };
        }
    }
}
