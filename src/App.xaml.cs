using System.Windows;

namespace PELDERIX.PrintAgent3.Metro
{
	public partial class App : Application
	{
	}
}
