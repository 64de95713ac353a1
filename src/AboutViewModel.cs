/*
 * Page view model for the About page, whose Name always returns "About".
 */
using System.Windows;

namespace EdgeProgrammerOne
{
    internal class AboutViewModel : ObservableObject, PageViewModel
    {
        public string Name
        {
            get
            {
                return "About";
            }
        }
    }
}
