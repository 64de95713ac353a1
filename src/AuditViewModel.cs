/*
 * Page view model for the OTP check page, named "Check OTP Sync".
 */
using System.Windows;

namespace EdgeProgrammerOne
{
    internal class AuditViewModel : ObservableObject, PageViewModel
    {
        public string Name
        {
            get
            {
                return "Check OTP Sync";
            }
        }
    }
}
