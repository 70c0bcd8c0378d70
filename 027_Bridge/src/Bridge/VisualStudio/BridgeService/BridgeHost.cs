namespace BrideDex.Bridge.VisualStudio.Host
{
    using System;
    using System.Web.Http;
    using System.Collections.Generic;
    using System.Web.Http.Dispatcher;
    using System.Web.Http.SelfHost;

    using BrideDex.Bridge.VisualStudio.Properties;

    using EvviVio.Bridge;

    /// <summary>
    /// Self-hosts the Bridge API (BridgeController) at Settings.Default.Port.
    /// </summary>
    public class BridgeHost
    {
        private HttpSelfHostServer server;

        public static BridgeHost Singleton { get; } = new BridgeHost();

        public bool IsRunning => server != null;

        public string Address { get; private set; }

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            var settings = Settings.Default;
            Address = $"{(settings.SSL ? "https" : "http")}://localhost:{settings.Port}";
            var config = settings.SSL ? new HttpsSelfHostConfiguration(Address) : new HttpSelfHostConfiguration(Address);
            config.Routes.MapHttpRoute("API", "api/{controller}");
            // Mono's self-host holds a pool thread for each request it waits for: few waiters keep
            // threads free to answer.
            config.MaxConcurrentRequests = Environment.ProcessorCount;
            // The API has one controller: looking for others would load every type of every assembly,
            // and some (the Visual Studio package's) need Visual Studio to load.
            config.Services.Replace(typeof(IHttpControllerTypeResolver), new BridgeControllerResolver());
            config.Formatters.Remove(config.Formatters.JsonFormatter);
            config.Formatters.Insert(0, new JsonFormatter());
            var selfHost = new HttpSelfHostServer(config);
            selfHost.OpenAsync().Wait();
            server = selfHost;
        }

        public void Stop()
        {
            if (!IsRunning)
            {
                return;
            }
            server.CloseAsync().Wait(TimeSpan.FromSeconds(10));
            server.Dispose();
            server = null;
        }
    }

    internal class BridgeControllerResolver : IHttpControllerTypeResolver
    {
        public ICollection<System.Type> GetControllerTypes(IAssembliesResolver assembliesResolver) =>
            new[] { typeof(EvviVio.Bridge.Controllers.BridgeController) };
    }
}
