/*
 * Code-behind for the About page; its help button opens the compiled help file through
 * FunctionalUtil.ShowHelpDoc.
 */
using System.Windows;
using System.Windows.Controls;

namespace EdgeProgrammerOne
{
    public partial class AboutView : UserControl
    {
        public AboutView()
        {
            InitializeComponent();
        }

        private void HelpBtn_Click(object sender, RoutedEventArgs e)
        {
            FunctionalUtil.ShowHelpDoc();
        }
    }
}
