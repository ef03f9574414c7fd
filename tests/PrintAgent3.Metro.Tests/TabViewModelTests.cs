/*
 * Exercises the home, events and proxy tab view models against a Moq double of the inbound
 * service. Each test sets what the double returns, builds a tab on the shared MainWindowViewModel,
 * then checks what the tab shows or which service calls it made. Pushes from the service are
 * imitated by calling NotifyStatusChanged or NotifyLogMessageReceived on the real EventsConnector.
 * xUnit builds a fresh instance for each test, so the constructor installs the doubles and Dispose
 * clears them again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Moq;
using PELDERIX.PrintAgent3.Metro.Utils;
using PELDERIX.PrintAgent3.Metro.ViewModels;
using PELDERIX.PrintAgent3.Models;
using PELDERIX.PrintAgent3.Models.Interfaces;
using PrintServerSharedModels;
using Xunit;

// The connectors keep their proxies in statics that these tests set: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELDERIX.PrintAgent3.Metro.Tests
{
    /// <summary>
    /// The named-pipe channel can't be built under Mono, so each test puts doubles of the service
    /// where the connectors keep their proxies, builds the tabs on a MainWindowViewModel whose
    /// EConnector is a real EventsConnector, and pushes through it as the service does.
    /// </summary>
    public class TabViewModelTests : IDisposable
    {
        /// <summary>
        /// A loose mock by default, so any member that is not set up returns null or the type's
        /// default instead of throwing; GetPrintAgent, for one, returns null unless a test sets it.
        /// </summary>
        readonly Mock<INamedPipeServiceInbound> query = new Mock<INamedPipeServiceInbound>();
        readonly MainWindowViewModel main = new MainWindowViewModel();

        public TabViewModelTests()
        {
            // The fields are filled before any tab is built, because tab constructors already call
            // the service, as the events and proxy tests show.
            SetProxy(typeof(QueryConnector), query.Object);
            SetProxy(typeof(EventsConnector), new Mock<INamedPipeServiceOutbound>().Object);
            main.EConnector = new EventsConnector();
            // The proxy tab reads the settings when it is built, so every test gets an empty
            // Settings unless it sets its own.
            query.Setup(s => s.CurrentSettings()).Returns(new Settings());
        }

        public void Dispose()
        {
            // Clearing the statics keeps a double from one test from leaking into the next, since
            // the fields outlive the test instance.
            SetProxy(typeof(QueryConnector), null);
            SetProxy(typeof(EventsConnector), null);
        }

        static void SetProxy(Type connector, object proxy)
        {
            // GetField returns null when no private static field of that name exists, and SetValue
            // then throws, which fails every test in the constructor.
            connector.GetField("pipeProxy", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, proxy);
        }

        [Fact]
        public void HomeStatusFollowsTheService()
        {
            query.Setup(s => s.CurrentConnectionStatus()).Returns("Connected");
            var home = new HomeTabViewModel(main);
            Assert.Equal("You are connected, online.", home.ConnectionStateMessage);

            // Calling the callback on the connector stands in for the service pushing a new
            // status; the home tab must pick it up without being asked again.
            main.EConnector.NotifyStatusChanged("Reconnecting");
            Assert.Equal("Trying to connect", home.ConnectionStateMessage);

            main.EConnector.NotifyStatusChanged("Paused");
            // A status outside the known ones gives this fallback message, not an exception.
            Assert.Equal("????", home.ConnectionStateMessage);
        }

        [Fact]
        public void HomeSiteNameComesFromThePrintAgent()
        {
            query.Setup(s => s.GetPrintAgent()).Returns(new PrintAgent { SiteName = "Main office" });
            Assert.Equal("Main office", new HomeTabViewModel(main).SiteName);

            query.Setup(s => s.GetPrintAgent()).Returns((PrintAgent)null);
            // A null PrintAgent, as an unlinked or offline service returns, gives this fallback
            // text instead of a null name.
            Assert.Equal("Either site has not been linked yet, or you are offline", new HomeTabViewModel(main).SiteName);
        }

        [Fact]
        public void HomeCommandsReachTheServiceAndStaySilentWhenItFails()
        {
            var home = new HomeTabViewModel(main);
            var commands = new[] { home.PrintCommand, home.RefreshPrintersCommand, home.ReconnectCommand,
                                   home.RestartCommand, home.OpenWebAdminCommand };
            foreach (var command in commands)
                command.Execute(null);
            query.Verify(s => s.Print());
            query.Verify(s => s.RefreshPrinters());
            query.Verify(s => s.Reconnect());
            query.Verify(s => s.Restart());
            query.Verify(s => s.UrlLinkForAdmin());

            // A strict mock throws on every call that was not set up, so each command now meets a
            // failing service. The loop passes only if no command lets that exception escape
            // Execute.
            SetProxy(typeof(QueryConnector), new Mock<INamedPipeServiceInbound>(MockBehavior.Strict).Object);
            foreach (var command in commands)
                command.Execute(null);
        }

        [Fact]
        public void EventsTabAnnouncesItselfAndTakesEachPushedList()
        {
            var tab = new TabEventsViewModel(main);
            // Building the events tab alone must have sent this exact message to the service.
            query.Verify(s => s.AddEvent("Opened UI Interface"));

            var list = new List<EventMessage> { new EventMessage { Message = "Printed" } };
            main.EConnector.NotifyLogMessageReceived(list);
            // Assert.Same demands the very list that was pushed, not a copy, so the tab replaces
            // its log with the pushed list.
            Assert.Same(list, tab.EventLogs);
        }

        [Fact]
        public void ProxyTabStartsFromTheSettings()
        {
            query.Setup(s => s.CurrentSettings()).Returns(new Settings { HasProxy = true, ProxyServer = "proxy.local",
                ProxyPort = "3128", ProxyUsername = "ann", ProxyPassword = "secret", ProxyDomain = "office" });
            var tab = new TabProxyViewModel(main);
            Assert.True(tab.UseProxyServer);
            Assert.Equal("proxy.local", tab.ProxyServerAddress);
            Assert.Equal("3128", tab.ProxyServerPort);
            Assert.True(tab.UseProxyAuthentication);
            Assert.Equal("ann", tab.ProxyUsername);
            Assert.Equal("secret", tab.ProxyPassword);
            Assert.Equal("office", tab.ProxyDomain);

            // Authentication counts as used only when a proxy is on and the user name is
            // non-empty. An empty name with HasProxy true gives false, and so does a name with
            // HasProxy false.
            query.Setup(s => s.CurrentSettings()).Returns(new Settings { HasProxy = true, ProxyUsername = "" });
            Assert.False(new TabProxyViewModel(main).UseProxyAuthentication);
            query.Setup(s => s.CurrentSettings()).Returns(new Settings { HasProxy = false, ProxyUsername = "ann" });
            Assert.False(new TabProxyViewModel(main).UseProxyAuthentication);
        }

        [Fact]
        public void ApplySavesTheEditedValuesThenReconnectsOnlyAfterASave()
        {
            var tab = new TabProxyViewModel(main);
            tab.UseProxyServer = true;
            tab.ProxyServerAddress = "proxy.local";
            tab.ProxyServerPort = "8080";
            tab.UseProxyAuthentication = true;
            tab.ProxyUsername = "ann";
            tab.ProxyPassword = "secret";
            tab.ProxyDomain = "office";
            tab.ApplyChangesCommand.Execute(null);
            query.Verify(s => s.SaveProxyCredentials(true, "proxy.local", "8080", true, "ann", "secret", "office"));
            // One apply with a successful save leads to exactly one reconnect.
            query.Verify(s => s.Reconnect(), Times.Once());

            // From here every save throws a TimeoutException, as a call over the pipe can.
            query.Setup(s => s.SaveProxyCredentials(It.IsAny<bool>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<bool>(),
                                                    It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>()))
                 .Throws(new TimeoutException());
            tab.ApplyChangesCommand.Execute(null);
            // Still only the one earlier reconnect. A failed save skips the reconnect, and the
            // exception does not escape the command.
            query.Verify(s => s.Reconnect(), Times.Once());
        }

        [Fact]
        public void OpenDataFolderAsksTheServiceForThePath()
        {
            new TabProxyViewModel(main).OpenDataFolderCommand.Execute(null);
            // The loose mock returns a null path, so this checks only that the service was asked,
            // not what is opened.
            query.Verify(s => s.GetDataFolderPath());
        }
    }
}
