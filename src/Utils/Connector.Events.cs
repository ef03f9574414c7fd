/*
 * Holds the UI's shared duplex named-pipe connection to the service's events endpoint and passes
 * status and log updates on to view models as .NET events. The proxy and factory are static and
 * shared, but event subscriptions belong to each instance; the tab view models subscribe on the
 * instance owned by MainWindowViewModel.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using PELDERIX.PrintAgent3.Models;
using PELDERIX.PrintAgent3.Models.Interfaces;


namespace PELDERIX.PrintAgent3.Metro.Utils
{
    public class EventsConnector : INamedPipeServiceOutboundCallback
    {
        static INamedPipeServiceOutbound pipeProxy;
        static ChannelFactory<INamedPipeServiceOutbound> pipeFactory;

        public INamedPipeServiceOutbound Connection
        {
            get
            {
                if (pipeProxy == null)
                    Connect();
                return EventsConnector.pipeProxy;
            }
        }

        public bool Connect()
        {

            try
            {
                // The same rule holds as in the other connectors: a channel is built only when
                // none exists or the factory is not open, and false comes back both on failure and
                // when the existing channel is kept.
                if (pipeProxy == null || pipeFactory == null || pipeFactory.State != CommunicationState.Opened)
                {
                    pipeFactory = new DuplexChannelFactory<INamedPipeServiceOutbound>
                        (this, new NetNamedPipeBinding(), new EndpointAddress("net.pipe://localhost/pa3events/PipePrintAgentApiService"));
                    pipeProxy = pipeFactory.CreateChannel();
                    return true;
                }
            }
            catch (Exception ex)
            {
                pipeFactory = null;
                pipeProxy = null;
            }

            return false;
        }

        public delegate void StatusChangedHandler(string status);
        public event StatusChangedHandler OnStatusChanged;

        public delegate void LogMessageReceivedHandler(List<EventMessage> list);
        public event LogMessageReceivedHandler OnLogMessageReceived;


        /// <summary>
        /// Does nothing when no handler is attached, so a status that arrives before any subscriber
        /// is dropped, not queued.
        /// </summary>
        public void NotifyStatusChanged(string newStatus)
        {
            if (OnStatusChanged != null)
            {
                OnStatusChanged(newStatus);
            }
        }

        public void NotifyLogMessageReceived(List<EventMessage> list)
        {
            if (OnLogMessageReceived != null)
            {
                OnLogMessageReceived(list);
            }
        }
    }
}
