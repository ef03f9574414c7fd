// Stands in for the Print Agent Windows service, which these machines don't have. It is a plain
// stand-in, not a print agent: it keeps its state in memory and answers from that state and from
// what the client sends. Start: PrintAgentService.exe ["Site name"]; Enter stops it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using PELDERIX.PrintAgent3.Models;
using PELDERIX.PrintAgent3.Models.Interfaces;
using PrintServerSharedModels;

namespace PrintAgentService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class StandInService : INamedPipeServiceInbound, INamedPipeServiceOutbound
    {
        readonly string siteName;
        readonly List<EventMessage> events = new List<EventMessage>();
        readonly Settings settings = new Settings();
        INamedPipeServiceOutboundCallback eventsCallback;
        string status = "Connected";

        public StandInService(string siteName)
        {
            this.siteName = siteName;
        }

        static void Main(string[] args)
        {
            using (var host = new ServiceHost(new StandInService(args.Length > 0 ? args[0] : null)))
            {
                host.AddServiceEndpoint(typeof(INamedPipeServiceInbound), new NetNamedPipeBinding(),
                                        "net.pipe://localhost/pa3inbound/PipePrintAgentApiService");
                host.AddServiceEndpoint(typeof(INamedPipeServiceOutbound), new NetNamedPipeBinding(),
                                        "net.pipe://localhost/pa3events/PipePrintAgentApiService");
                host.Open();
                Console.WriteLine("Print Agent stand-in ready; press Enter to stop.");
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Keeps the status and pushes it to the client that last asked for the event log.
        /// </summary>
        void SetStatus(string newStatus)
        {
            status = newStatus;
            if (eventsCallback != null)
                eventsCallback.NotifyStatusChanged(newStatus);
        }

        public void RegisterCallbacks()
        {
        }

        public string CurrentConnectionStatus()
        {
            return status;
        }

        public string CurrentVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public PrintAgent GetPrintAgent()
        {
            return siteName == null ? null : new PrintAgent { SiteName = siteName };
        }

        public void Print()
        {
            AddEvent("Print was asked for; the stand-in drives no printer.");
        }

        public void RefreshPrinters()
        {
            AddEvent("Refreshing the printers was asked for; the stand-in finds no printer.");
        }

        public void Reconnect()
        {
            AddEvent("Reconnecting to the print site.");
            SetStatus("Reconnecting");
            SetStatus("Connected");
        }

        public void Restart()
        {
            AddEvent("Restarting.");
            SetStatus("Disconnected");
            SetStatus("Connected");
        }

        public string UrlLinkForAdmin()
        {
            return "http://localhost/";
        }

        /// <summary>
        /// Appends to the log and pushes the whole list, which the client puts in place of its own.
        /// </summary>
        public void AddEvent(string message)
        {
            lock (events)
            {
                events.Add(new EventMessage { Message = message });
                if (eventsCallback != null)
                    eventsCallback.NotifyLogMessageReceived(events);
            }
        }

        public List<EventMessage> EventLog()
        {
            eventsCallback = OperationContext.Current.GetCallbackChannel<INamedPipeServiceOutboundCallback>();
            lock (events)
            {
                return new List<EventMessage>(events);
            }
        }

        public Settings CurrentSettings()
        {
            return settings;
        }

        public void SaveProxyCredentials(bool useProxyServer, string proxyServerAddress, string proxyServerPort,
                                         bool useProxyAuthentication, string proxyUsername, string proxyPassword, string proxyDomain)
        {
            settings.HasProxy = useProxyServer;
            settings.ProxyServer = proxyServerAddress;
            settings.ProxyPort = proxyServerPort;
            settings.ProxyUsername = useProxyAuthentication ? proxyUsername : null;
            settings.ProxyPassword = useProxyAuthentication ? proxyPassword : null;
            settings.ProxyDomain = useProxyAuthentication ? proxyDomain : null;
            AddEvent("Proxy settings saved.");
        }

        /// <summary>
        /// Checks only that the proxy accepts a TCP connection within a few seconds.
        /// </summary>
        public ProxyCheckResult TestProxyCredentials(bool useProxyServer, string proxyServerAddress, string proxyServerPort,
                                                     bool useProxyAuthentication, string proxyUsername, string proxyPassword, string proxyDomain)
        {
            if (!useProxyServer)
                return new ProxyCheckResult { Details = "No proxy is used." };
            int port;
            if (!int.TryParse(proxyServerPort, out port))
                return new ProxyCheckResult { Details = "The port \"" + proxyServerPort + "\" is not a number." };
            var proxy = proxyServerAddress + ":" + port;
            try
            {
                using (var client = new TcpClient())
                {
                    if (client.ConnectAsync(proxyServerAddress, port).Wait(TimeSpan.FromSeconds(5)))
                        return new ProxyCheckResult { Details = "The proxy " + proxy + " answered." };
                    return new ProxyCheckResult { Details = "The proxy " + proxy + " did not answer within 5 seconds." };
                }
            }
            catch (Exception ex)
            {
                return new ProxyCheckResult { Details = "The proxy " + proxy + " did not answer: " + ex.GetBaseException().Message };
            }
        }

        public ProxyCheckResult DetectProxy()
        {
            var admin = new Uri(UrlLinkForAdmin());
            var proxy = WebRequest.GetSystemWebProxy().GetProxy(admin);
            if (proxy == null || proxy == admin)
                return new ProxyCheckResult { Details = "No system proxy is set for " + admin + "." };
            return new ProxyCheckResult { Details = "The system proxy for " + admin + " is " + proxy + "." };
        }

        public string GetDataFolderPath()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrintAgentService");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
