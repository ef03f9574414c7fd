/*
 * Backs the home tab: it shows the service's connection status and site name and sends print,
 * printer refresh, reconnect, restart and web admin requests over the query connection. Status
 * comes from a one-time query at construction and afterwards from the events connector's status
 * event, and both go through StatusUpdate. The message and background are computed from the
 * ConnectionState string on each read, so StatusUpdate must raise change notifications for all
 * three. Every command catches exceptions from its service call and writes them to Trace, so a
 * failed call never reaches the UI.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;


namespace PELDERIX.PrintAgent3.Metro.ViewModels
{
    public class HomeTabViewModel : ViewModelBase
    {
        public MainWindowViewModel MainContext;
        public HomeTabViewModel(MainWindowViewModel context)
        {
            this.MainContext = context;
            this.Init();
        }


        /// <summary>
        /// Requires MainContext's QConnector and EConnector to exist; MainWindowViewModel creates
        /// this tab only after ConnectToService succeeded.
        /// </summary>
        void Init()
        {
            MainContext.EConnector.OnStatusChanged += Connector_OnStatusChanged;
            StatusUpdate(MainContext.QConnector.Connection.CurrentConnectionStatus());
            var pa = MainContext.QConnector.Connection.GetPrintAgent();
            if (pa != null)
                SiteName = pa.SiteName;
            else
                SiteName = "Either site has not been linked yet, or you are offline";
        }

        void Connector_OnStatusChanged(string newStatus)
        {
            StatusUpdate(newStatus);
        }

        internal void StatusUpdate(string newStatus)
        {
            // ConnectionState is a plain auto-property that raises nothing, so the three
            // notifications below are what refresh bindings on it and on the two values derived
            // from it.
            ConnectionState = newStatus;
            RaisePropertyChanged("ConnectionStateMessage");
            RaisePropertyChanged("ConnectionState");
            RaisePropertyChanged("ConnectionStateBackground");
        }
        

        public string ConnectionState { get; set; }

        public String ConnectionStateMessage { 
            get {

                // Exact, case-sensitive match. Any other value, null included, shows "????".
                switch (ConnectionState)
                {
                    case "Connected":
                        return "You are connected, online.";
                    case "Connecting":
                    case "Reconnecting":
                        return "Trying to connect";
                    case "Disconnected":
                        return "Disconnected, offline!";
                    default:
                        return "????";
                }
            }
        }

        /// <summary>
        /// Builds a new horizontal brush on every read, with the state color at the left edge
        /// (offset 0) fading to white at the right (offset 1). Only the exact string Connected gets
        /// lime green; Connecting, Disconnected, null or anything else gets orange.
        /// </summary>
        public LinearGradientBrush ConnectionStateBackground
        {
            get
            {
                if (ConnectionState == "Connected")
                {
                    var backBrush = new LinearGradientBrush()
                    {
                        StartPoint = new Point(0, 0.5),
                        EndPoint = new Point(1, 0.5),
                        GradientStops = new GradientStopCollection()
                    };
                    backBrush.GradientStops.Add(new GradientStop() { Color = Colors.White, Offset = 1 });
                    backBrush.GradientStops.Add(new GradientStop() { Color = Colors.LimeGreen, Offset = 0 });
                    return backBrush;
                }
                else
                {
                    var backBrush = new LinearGradientBrush()
                    {
                        StartPoint = new Point(0, 0.5),
                        EndPoint = new Point(1, 0.5),
                        GradientStops = new GradientStopCollection()
                    };
                    backBrush.GradientStops.Add(new GradientStop() { Color = Colors.White, Offset = 1 });
                    backBrush.GradientStops.Add(new GradientStop() { Color = Colors.Orange, Offset = 0 });
                    return backBrush;
                }
            }
        }



        /// <summary>
        /// Set once in Init without a change notification; the value is in place before the
        /// window's DataContext is assigned.
        /// </summary>
        public String SiteName { get; set; }

        public ICommand PrintCommand
        {
            // Each read returns a new RelayCommand wrapping the same handler; the other commands
            // follow the same pattern.
            get { return new RelayCommand(PrintCommandExecute); }
        }

        private void PrintCommandExecute()
        {
            try
            {
                Console.WriteLine("PrintCommandExecute executed");
                MainContext.QConnector.Connection.Print();
            }
            catch (Exception ex)
            {
				Trace.Write(ex);
			}
        }

        public ICommand RefreshPrintersCommand
        {
            get { return new RelayCommand(RefreshPrintersCommandExecute); }
        }

        private void RefreshPrintersCommandExecute()
        {
            try
            {
                Console.WriteLine("RefreshPrintersCommandExecute executed");
                MainContext.QConnector.Connection.RefreshPrinters();
            }
            catch (Exception ex)
            {
				Trace.Write(ex);
			}
        }

        public ICommand ReconnectCommand
        {
            get { return new RelayCommand(ReconnectCommandExecute); }
        }

        private void ReconnectCommandExecute()
        {
            try
            {
                Console.WriteLine("ReconnectCommandExecute executed");
                MainContext.QConnector.Connection.Reconnect();
            }
            catch (Exception ex)
            {
				Trace.Write(ex);
			}
        }

        public ICommand RestartCommand
        {
            get { return new RelayCommand(RestartCommandExecute); }
        }

        private void RestartCommandExecute()
        {
            try
            {
                Console.WriteLine("RestartCommandExecute executed");
                MainContext.QConnector.Connection.Restart();
            }
            catch (Exception ex)
            {
				Trace.Write(ex);
			}
        }

        public ICommand OpenWebAdminCommand
        {
            get { return new RelayCommand(OpenWebAdminCommandExecute); }
        }

        private void OpenWebAdminCommandExecute()
        {
            try
            {
                Console.WriteLine("OpenWebAdminCommandExecute executed");
                // Whatever string the service returns goes straight to Process.Start; a null or
                // unlaunchable value throws and ends up in Trace.
                Process.Start(MainContext.QConnector.Connection.UrlLinkForAdmin());
            }
            catch (Exception ex)
            {
				Trace.Write(ex);
			}
        }

    }
}
