/*
 * Main window; App.OnStartup sets its DataContext to a new AppViewModel before showing it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace EdgeProgrammerOne
{
    /// AppView.xaml
    public partial class AppView : Window
    {
        public AppView()
        {
            InitializeComponent();
        }
    }
}
