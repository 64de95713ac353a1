/*
 * Page view model for the batch programming page, named "Batch Program".
 */
using System.Windows;

namespace EdgeProgrammerOne
{
    internal class BundleViewModel : ObservableObject, PageViewModel
    {
        public string Name
        {
            get
            {
                return "Batch Program";
            }
        }
    }
}
