using System.Windows.Controls;

namespace PELDERIX.PrintAgent3.Metro.Windows
{
	/// <summary>
	/// Interaction logic for TabProxy.xaml
	/// </summary>
	public partial class TabProxy : UserControl
	{
		/// <summary>
		/// Code-behind only loads the XAML; the tab's logic lives in TabProxyViewModel.
		/// </summary>
		public TabProxy()
		{
			this.InitializeComponent();
		}
	}
}
