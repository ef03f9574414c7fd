/*
 * Holds the print job list shown on the queue tab and raises a change notification when it is
 * replaced.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using PrintServerSharedModels;


namespace PELDERIX.PrintAgent3.Metro.ViewModels
{
    public class TabQueueViewModel : ViewModelBase
    {
        public MainWindowViewModel MainContext;
		private List<PrintJob> _queue;

        public TabQueueViewModel(MainWindowViewModel context)
        {
            this.MainContext = context;
            this.Init();
        }


        void Init()
        {
        }

        public List<PrintJob> CurrentQueue {
            get 
			{
				// Returns a fresh, unstored empty list while none is set, so bindings never see
				// null.
				return _queue ?? new List<PrintJob>();
            }
            set {
				_queue = value;
				RaisePropertyChanged("CurrentQueue");
			}
        }

    }
}
