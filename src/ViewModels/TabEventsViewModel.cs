/*
 * Keeps the event log list for the events tab and replaces it whenever the events connector
 * delivers a new list.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;

using PELDERIX.PrintAgent3.Models;

namespace PELDERIX.PrintAgent3.Metro.ViewModels
{
    public class TabEventsViewModel : ViewModelBase
    {
        public MainWindowViewModel MainContext;
		private List<EventMessage> _events;

        public TabEventsViewModel(MainWindowViewModel context)
        {
            this.MainContext = context;
            this.Init();
        }


        void Init()
        {
            // Needs EConnector and QConnector to be set; the tab is built only after both
            // connected.
            MainContext.EConnector.OnLogMessageReceived += Connector_OnLogMessageReceived;
            MainContext.QConnector.Connection.AddEvent("Opened UI Interface");
        }

        void Connector_OnLogMessageReceived(List<EventMessage> list)
        {
            EventLogs = list;
        }

        public List<EventMessage> EventLogs {
            get 
			{
				// Never returns null: while no list is set, a fresh empty list is returned each
				// time and not stored.
				return _events ?? new List<EventMessage>();
            }
            set {
				_events = value;
				RaisePropertyChanged("EventLogs");
			}
        }

    }
}
