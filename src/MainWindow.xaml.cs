/*
 * Creates the main window and sets a new MainWindowViewModel as its data context after the markup
 * loads.
 */
using MahApps.Metro.Controls;
using PELDERIX.PrintAgent3.Metro.ViewModels;

namespace PELDERIX.PrintAgent3.Metro
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : MetroWindow
	{

		public MainWindow()
		{
			InitializeComponent();
			this.DataContext = new MainWindowViewModel();
		}
	}
}
