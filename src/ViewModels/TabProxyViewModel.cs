/*
 * Backs the proxy settings tab: it loads the service's current proxy settings into editable
 * properties and sends them back to be saved, tested or auto-detected over the query connection.
 * Only the two checkbox flags raise change notifications; the text fields are set once in Init,
 * before the window's DataContext is assigned. Each command traces exceptions instead of showing
 * them.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

using PELDERIX.PrintAgent3.Models;

namespace PELDERIX.PrintAgent3.Metro.ViewModels
{
    public class TabProxyViewModel : ViewModelBase
    {
        public MainWindowViewModel MainContext;

		bool useProxyServer;
		public bool UseProxyServer {
			get {
				return useProxyServer;
			}
			set {
				useProxyServer = value;
				RaisePropertyChanged("UseProxyServer");
			}
		}

		bool useProxyAuthentication;
		public bool UseProxyAuthentication {
			get {
				return useProxyAuthentication;
			}
			set {
				useProxyAuthentication = value;
				RaisePropertyChanged("UseProxyAuthentication");
			}
		}

		public string ProxyServerAddress { get; set; }
		public string ProxyServerPort { get; set; }
		public string ProxyUsername { get; set; }
		public string ProxyPassword { get; set; }
		public string ProxyDomain { get; set; }



        public TabProxyViewModel(MainWindowViewModel context)
        {
            this.MainContext = context;
            this.Init();
        }

        void Init()
		{
			var settings =MainContext.QConnector.Connection.CurrentSettings();
			UseProxyServer = settings.HasProxy;
			ProxyServerAddress = settings.ProxyServer;
			ProxyServerPort = settings.ProxyPort;
			// Authentication counts as on only when a proxy is used and a username is present:
			// HasProxy false with a username set gives false, and so does HasProxy true with an
			// empty username.
			UseProxyAuthentication = settings.HasProxy && !String.IsNullOrEmpty(settings.ProxyUsername);
			ProxyUsername = settings.ProxyUsername;
			ProxyPassword = settings.ProxyPassword;
			ProxyDomain = settings.ProxyDomain;
        }

		public ICommand ApplyChangesCommand
		{
			get { return new RelayCommand(ApplyChangesCommandExecute); }
		}

		private void ApplyChangesCommandExecute()
		{
			try
			{
				Console.WriteLine("ApplyChangesCommandExecute executed");

				// Only the proxy flag is traced, not the address or credentials.
				Trace.Write(UseProxyServer);

				// Reconnect runs only after the save call returns; if saving throws, the catch
				// traces it and no reconnect is requested.
				MainContext.QConnector.Connection.SaveProxyCredentials(UseProxyServer, ProxyServerAddress, ProxyServerPort,
				                                                       UseProxyAuthentication, ProxyUsername, ProxyPassword, ProxyDomain);
				MainContext.QConnector.Connection.Reconnect();
			}
			catch (Exception ex)
			{
				Trace.Write(ex);
			}
		}

		public ICommand DetectCommand
		{
			get { return new RelayCommand(DetectCommandExecute); }
		}

		private void DetectCommandExecute()
		{
			try
			{
				Console.WriteLine("DetectCommandExecute executed");
				Trace.Write(UseProxyServer);

				// Only result.Details is shown; a failed call is traced and no message box
				// appears.
				var result = MainContext.QConnector.Connection.DetectProxy();

				System.Windows.MessageBox.Show(result.Details, "Proxy Check",
				                               System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);

			}
			catch (Exception ex)
			{
				Trace.Write(ex);
			}
		}


		public ICommand TestCommand
		{
			get { return new RelayCommand(TestCommandExecute); }
		}

		private void TestCommandExecute()
		{
			try
			{
				Console.WriteLine("TestCommandExecute executed");
				Trace.Write(UseProxyServer);

				// Sends the current form values even if ApplyChanges was never run.
				var result = MainContext.QConnector.Connection.TestProxyCredentials(UseProxyServer, ProxyServerAddress, ProxyServerPort, UseProxyAuthentication, ProxyUsername, ProxyPassword, ProxyDomain);

				System.Windows.MessageBox.Show(result.Details, "Proxy Check",
				                               System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);

			}
			catch (Exception ex)
			{
				Trace.Write(ex);
			}
		}


		public ICommand OpenDataFolderCommand
		{
			get { return new RelayCommand(OpenDataFolderCommandExecute); }
		}

		private void OpenDataFolderCommandExecute()
		{
			try
			{
				Console.WriteLine("OpenDataFolderCommandExecute executed");
				Trace.Write(UseProxyServer);

				var datapath = MainContext.QConnector.Connection.GetDataFolderPath();
				// Passes the path reported by the service as the argument to explorer.exe.
				Process.Start("explorer.exe", datapath);
				
			}
			catch (Exception ex)
			{
				Trace.Write(ex);
			}
		}

    }
}
