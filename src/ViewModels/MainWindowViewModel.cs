/*
 * Root view model for the main window: it connects to the service's query and events endpoints,
 * reads the initial status and event log, and builds the four tab view models that share its
 * connectors. The tabs and the version text exist only when both connections succeed; otherwise
 * they stay null. Status changes go through UpdateStatus, which sets the status bar text and the
 * ConnectionState with its derived color, then forwards to the home tab. The main window's own
 * commands raise .NET events instead of calling the service.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using PELDERIX.PrintAgent3.Models;
using PELDERIX.PrintAgent3.Metro.Utils;


namespace PELDERIX.PrintAgent3.Metro.ViewModels
{
	public class MainWindowViewModel : ViewModelBase
	{
		public bool ServiceDownTabVisible { get; set; }
		public bool LoginTabVisible { get; set; }
		public bool LogsTabVisible { get; set; }
		public bool ProxyTabVisible { get; set; }
		public string Title { get; set; }
		public string VersionText { get; set; }
		public int SelectedTab { get; set; }

		string _statusBarMessage;
		public string StatusBarMessage {
			get {
				return _statusBarMessage;
			}
			set {
				_statusBarMessage = value;
				RaisePropertyChanged("StatusBarMessage");
			}
		}

		public bool IsWindowsServiceRunning { get; set; }

		string _connectionState;
		public string ConnectionState {
			get {
				return _connectionState;
			}
			set {
				_connectionState = value;
				RaisePropertyChanged("ConnectionState");
				// Connected gets one color and the other three known states share a second one;
				// any other value leaves the previous color, so setting Connected and then an
				// unknown string keeps the Connected color.
				switch (value)
                {
                    case "Connected":
						ConnectionStateColor = "#149214";
                        break;
                    case "Connecting":
                    case "Reconnecting":
						ConnectionStateColor = "#FFE4D21B";
                        break;
                    case "Disconnected":
						ConnectionStateColor = "#FFE4D21B";
                        break;
                        
                    default:
                        break;
                }
			}
		}


		string _connectionStateColor;
		public string ConnectionStateColor {
			get {
				return _connectionStateColor;
			}
			set {
				_connectionStateColor = value;
				RaisePropertyChanged("ConnectionStateColor");
			}
		}

		// Tabs Connectors
		public QueryConnector QConnector { get; set; }
		public EventsConnector EConnector { get; set; }

		//Tabs
		public HomeTabViewModel TabHome { get; set; }
		public TabEventsViewModel TabEvents { get; set; }
		public TabQueueViewModel TabQueue { get; set; }
		public TabProxyViewModel TabProxy { get; set; }

		public MainWindowViewModel()
		{
			// Set first so the color has a value before any connection attempt.
			ConnectionState = "Disconnected";
			IsWindowsServiceRunning = ConnectToService();

			if (IsWindowsServiceRunning)
			{
				// IsConnected can retry the connection through the Connection getter; when it
				// finds no proxy, status and log are not fetched.
				if (QConnector.IsConnected())
				{
					//Request status
					string status = QConnector.Connection.CurrentConnectionStatus();
					// TabHome is still null here, so only the status bar and color update; the
					// home tab reads the status itself in its Init.
					UpdateStatus(status);

					//Request Logs
					var list = EConnector.Connection.EventLog();
					UpdateEventsList(list);
                }
			}
			else
			{
                ConnectToCrashHandlerAndRestart();
            }

			Title = "Print Agent ";
			SelectedTab = 0;

			// The home, events and proxy tabs query or subscribe in their constructors, so they
			// are built only after the connection checks.
			if (IsWindowsServiceRunning)
			{
				TabHome = new HomeTabViewModel(this);
				TabEvents = new TabEventsViewModel(this);
				TabQueue = new TabQueueViewModel(this);
				TabProxy = new TabProxyViewModel(this);
				VersionText = "version " + QConnector.Connection.CurrentVersion();
			}
		}

        bool ConnectToCrashHandlerAndRestart()
        {
            return false;
        }


        /// <summary>
        /// EConnector is created only if QConnector.Connect returned true and stays null otherwise;
        /// the result is true only when both Connect calls returned true.
        /// </summary>
        bool ConnectToService()
        {
            QConnector = new QueryConnector();
            if (!QConnector.Connect())
                return false;
            EConnector = new EventsConnector();
            return EConnector.Connect();
        }



		public delegate void ShutdownRequestHandler();
		public event ShutdownRequestHandler OnShutdownRequested;
		/// <summary>
		/// Raises OnShutdownRequested if a handler is attached; the other request methods below
		/// follow the same pattern.
		/// </summary>
		void ShutdownRequested()
		{
			if (OnShutdownRequested != null)
			{
				OnShutdownRequested();
			}
		}

		public delegate void AttemptPrintRequestHandler();
		public event AttemptPrintRequestHandler OnAttemptPrintRequested;
		void AttemptPrintRequested()
		{
			if (OnAttemptPrintRequested != null)
			{
				OnAttemptPrintRequested();
			}
		}

		public delegate void RefreshPrintersRequestHandler();
		public event RefreshPrintersRequestHandler OnRefreshPrintersRequested;
		void RefreshPrintersRequested()
		{
			if (OnRefreshPrintersRequested != null)
			{
				OnRefreshPrintersRequested();
			}
		}

		public delegate void ReconnectRequestHandler();
		public event ReconnectRequestHandler OnReconnectRequested;
		void ReconnectRequested()
		{
			if (OnReconnectRequested != null)
			{
				OnReconnectRequested();
			}
		}

		public delegate void RestartRequestHandler();
		public event RestartRequestHandler OnRestartRequested;
		void RestartRequested()
		{
			if (OnRestartRequested != null)
			{
				OnRestartRequested();
			}
		}

		public delegate void OpenWebAdminRequestHandler();
		public event OpenWebAdminRequestHandler OnOpenWebAdminRequested;
		void OpenWebAdminRequested()
		{
			if (OnOpenWebAdminRequested != null)
			{
				OnOpenWebAdminRequested();
			}
		}


		/// <summary>
		/// StatusBarMessage and ConnectionState both show the raw status string; TabHome is null
		/// until the constructor builds the tabs, hence the check.
		/// </summary>
		public void UpdateStatus(string newStatus)
		{
            StatusBarMessage = newStatus;
            ConnectionState = newStatus;
            if (TabHome != null)
                TabHome.StatusUpdate(newStatus);
		}

		public void UpdateEventsList(List<EventMessage> list)
		{
		}

		public ICommand PrintCommand
		{
			// Unlike the home tab's commands, these do not call the service; each raises the
			// matching request event, and an exception thrown by a handler is traced, not
			// rethrown.
			get { return new RelayCommand(PrintCommandExecute); }
		}

		private void PrintCommandExecute()
		{
			try
			{
				Console.WriteLine("PrintCommandExecute executed");
				AttemptPrintRequested();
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
				RefreshPrintersRequested();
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
				ReconnectRequested();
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
				RestartRequested();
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
				OpenWebAdminRequested();
			}
			catch (Exception ex)
			{
				Trace.Write(ex);
			}
		}

	}
}
