// Stands in for the MahApps.Metro package, which is not served here: the client's window derives
// from MetroWindow, so this holds that class as a plain WPF window and nothing else.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
