/*
 * Defines the WCF contracts that the client and the Print Agent service share over named pipes.
 * The inbound contract holds request-reply queries and commands, and each call waits for its
 * answer. The outbound contract holds one query, EventLog. Its callback contract carries the
 * service's one-way pushes of a new status and of the event log. The inbound callback contract
 * declares a single one-way operation, and the crash-handler contract declares none.
 */
using System.Collections.Generic;
using System.ServiceModel;
using PrintServerSharedModels;

namespace PELDERIX.PrintAgent3.Models.Interfaces
{
    /// <summary>
    /// Queries and commands that the client sends to the service on the inbound pipe.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(INamedPipeServiceInboundCallback))]
    public interface INamedPipeServiceInbound
    {
        [OperationContract]
        void RegisterCallbacks();

        [OperationContract]
        string CurrentConnectionStatus();

        [OperationContract]
        string CurrentVersion();

        [OperationContract]
        PrintAgent GetPrintAgent();

        [OperationContract]
        void Print();

        [OperationContract]
        void RefreshPrinters();

        [OperationContract]
        void Reconnect();

        [OperationContract]
        void Restart();

        [OperationContract]
        string UrlLinkForAdmin();

        [OperationContract]
        void AddEvent(string message);

        [OperationContract]
        Settings CurrentSettings();

        /// <summary>
        /// The port travels as a string here and in TestProxyCredentials, so nothing in the
        /// contract checks that it is numeric.
        /// </summary>
        [OperationContract]
        void SaveProxyCredentials(bool useProxyServer, string proxyServerAddress, string proxyServerPort,
                                  bool useProxyAuthentication, string proxyUsername, string proxyPassword, string proxyDomain);

        [OperationContract]
        ProxyCheckResult TestProxyCredentials(bool useProxyServer, string proxyServerAddress, string proxyServerPort,
                                              bool useProxyAuthentication, string proxyUsername, string proxyPassword, string proxyDomain);

        [OperationContract]
        ProxyCheckResult DetectProxy();

        [OperationContract]
        string GetDataFolderPath();
    }

    public interface INamedPipeServiceInboundCallback
    {
        [OperationContract(IsOneWay = true)]
        void PlaceHolder();
    }

    /// <summary>
    /// Status and event log that the service pushes to the client on the events pipe.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(INamedPipeServiceOutboundCallback))]
    public interface INamedPipeServiceOutbound
    {
        [OperationContract]
        List<EventMessage> EventLog();
    }

    public interface INamedPipeServiceOutboundCallback
    {
        /// <summary>
        /// IsOneWay means no reply message comes back, so a one-way operation must return void and
        /// its caller learns nothing of what the client did with it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void NotifyStatusChanged(string newStatus);

        [OperationContract(IsOneWay = true)]
        void NotifyLogMessageReceived(List<EventMessage> list);
    }

    [ServiceContract]
    public interface ICrashHandlerNamedPipeService
    {
    }
}
