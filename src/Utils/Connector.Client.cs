/*
 * Opens WCF duplex named-pipe channels from the UI to local service endpoints, with one connector
 * class per endpoint. Each class keeps its proxy and factory in static fields, so all instances of
 * that class share one connection. The Connection getter connects lazily and can still return null
 * when connecting fails.
 */
using System;
using System.ServiceModel;
using System.Windows;
using PELDERIX.PrintAgent3.Models.Interfaces;
using PELDERIX.PrintAgent3.Metro.ViewModels;

namespace PELDERIX.PrintAgent3.Metro.Utils
{
    public class CrashHandlerConnector 
    {
        /// <summary>
        /// Shared by every CrashHandlerConnector instance and reset to null together with the
        /// factory when connecting throws.
        /// </summary>
        static ICrashHandlerNamedPipeService pipeProxy;
        static ChannelFactory<ICrashHandlerNamedPipeService> pipeFactory;

        public ICrashHandlerNamedPipeService Connection
        {
            get
            {
                if (pipeProxy == null)
                    Connect();
                return CrashHandlerConnector.pipeProxy;
            }
        }


        public bool Connect()
        {

            try
            {
                // A new factory and channel are built only when none exists or the factory is not
                // open; otherwise nothing changes and false is returned, so false means either
                // failure or an existing channel kept.
                if (pipeProxy == null || pipeFactory == null || pipeFactory.State != CommunicationState.Opened)
                {
                    pipeFactory = new DuplexChannelFactory<ICrashHandlerNamedPipeService>
                        (this, new NetNamedPipeBinding(), new EndpointAddress("net.pipe://localhost/pa3events/PipePrintAgentApiService"));
                    pipeProxy = pipeFactory.CreateChannel();
                    return true;
                }
            }
            catch (Exception )
            {
                pipeFactory = null;
                pipeProxy = null;
            }

            return false;
        }
    }



    public class QueryConnector : INamedPipeServiceInboundCallback
    {
        static INamedPipeServiceInbound pipeProxy;
        static ChannelFactory<INamedPipeServiceInbound> pipeFactory;

        public INamedPipeServiceInbound Connection
        {
            get
            {
                if (pipeProxy == null)
                    Connect();
                return QueryConnector.pipeProxy;
            }
        }

        public bool Connect()
        {

            try
            {
                if (pipeProxy == null || pipeFactory == null || pipeFactory.State != CommunicationState.Opened)
                {
                    pipeFactory = new DuplexChannelFactory<INamedPipeServiceInbound>
                        (this, new NetNamedPipeBinding(), new EndpointAddress("net.pipe://localhost/pa3inbound/PipePrintAgentApiService"));
                    pipeProxy = pipeFactory.CreateChannel();
                    // This runs inside the try, so if registering throws, both static fields are
                    // cleared and the next Connection read tries again.
                    pipeProxy.RegisterCallbacks();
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

        /// <summary>
        /// Reading Connection starts a connect attempt when no proxy exists; only the proxy's
        /// presence is checked, not the channel state.
        /// </summary>
        internal bool IsConnected()
        {
            return Connection != null;
        }

        public void PlaceHolder() 
        {
        }
    }
}
