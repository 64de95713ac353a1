/*
 * Drives the device-info page: each button handler gets a reader name from
 * ApiCommand.ConnectReader, calls into NFCApiWrapper and writes the outcome to consoleTxtBox.
 * Connect replaces the console text, while the info and OTP handlers append to it. Native outputs
 * come back in small arrays filled at element 0, and they are shown only when the call returns
 * NFCOTPCOMM_SUCC. Two lookup helpers turn the algorithm and clock codes into labels.
 */
using NFCApi;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace EdgeProgrammerOne
{
    /// <summary>
    /// Interaction logic for CardView.xaml
    /// </summary>
    public partial class CardView : UserControl
    {
        public CardView()
        {
            InitializeComponent();
        }

        private void ConnectBtn_Click(object sender, RoutedEventArgs e)
        {
            // Item1 is the status code and Item2 the reader name.
            var apiResult = ApiCommand.ConnectReader(); 
            var result = apiResult.Item1;
            var readerName = apiResult.Item2;
            if (result == NFCRETURN.NFCOTPCOMM_SUCC)
            {
                consoleTxtBox.Text = ApiMessage.CONN_SUCCESS + readerName;
            }
            else
            {
                consoleTxtBox.Text = ApiMessage.CONN_ERROR;
            }
            consoleTxtBox.AppendText(Environment.NewLine);
        }

        private void GetInfoBtn_Click(object sender, RoutedEventArgs e)
        {
            byte[] rnd = new byte[1];
            byte[] alg = new byte[1];
            uint[] nInterval = new uint[1];
            byte[] rtcType = new byte[1];
            byte[] versions = new byte[1];
            byte[] smallVer = new byte[1];

            var serialNumber = ApiCommand.GetSerialNumber();
            // Only the name is kept here. This connect's status is discarded, and ReadTokenInfo's
            // code alone picks the branch below.
            var readerName = ApiCommand.ConnectReader().Item2;

            // The native call writes each output into element 0 of its array. Those values are
            // read only when the result is NFCOTPCOMM_SUCC.
            var result = NFCApiWrapper.ReadTokenInfo(readerName, rnd, alg, nInterval, rtcType, versions, smallVer);

            if (result == NFCRETURN.NFCOTPCOMM_SUCC)
            {
                consoleTxtBox.AppendText(Environment.NewLine + "==== HyperOTP device info ====");
                consoleTxtBox.AppendText(Environment.NewLine + "Serial number: " + serialNumber);                    
                consoleTxtBox.AppendText(Environment.NewLine + "Algorithm: " + TranslateAlgorithm(alg[0]));
                consoleTxtBox.AppendText(Environment.NewLine + "Time interval: " + nInterval[0]);
                consoleTxtBox.AppendText(Environment.NewLine + "RTCType: " + TranslateRTCType(rtcType[0]));
                consoleTxtBox.AppendText(Environment.NewLine + "Version: " + versions[0]);
                consoleTxtBox.AppendText(Environment.NewLine + "Sub version: " + smallVer[0]);
            }
            else
            {
                consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.INFO_ERROR);
            }                

            consoleTxtBox.AppendText(Environment.NewLine);
        }

        private void GetOTPBtn_Click(object sender, RoutedEventArgs e)
        {
            byte[] rtcType = new byte[1];
            byte[] otp = new byte[10];
            uint[] nOtpLen = new uint[1];
            uint[] nInterval = new uint[1];
            uint[] tkTime = new uint[1];
            var readerName = ApiCommand.ConnectReader().Item2;

            // rtcType[0] is zero because the array is new, so zero is passed as the clock type.
            var result = NFCApiWrapper.ReadTokenOTP(readerName, rtcType[0], otp, nOtpLen, nInterval, tkTime);
            // Unused bytes of the 10-byte buffer stay zero and are trimmed, so "123456" followed
            // by four NULs becomes "123456".
            var OtpVal = Encoding.Default.GetString(otp).TrimEnd('\0');
            DateTime dt;
            DateTime dt1 = DateTime.Now;
            // The format pattern holds only literals and separators, so it yields the epoch text
            // whatever the current time is. Parse then gives 1970-01-01 00:00:00 with an
            // unspecified kind.
            dt1 = DateTime.Parse(dt1.ToString("1970-01-01 00:00:00"));
            dt1 = dt1.AddSeconds(tkTime[0]);
            // ToLocalTime treats an unspecified kind as UTC, so tkTime counts Unix seconds. For
            // example, 3600 becomes 01:00 UTC on that day, shown in local time.
            dt = dt1.ToLocalTime();

            if (result == NFCRETURN.NFCOTPCOMM_SUCC)
            {
                consoleTxtBox.AppendText(Environment.NewLine + "==== Read device OTP ====");
                consoleTxtBox.AppendText(Environment.NewLine + "OTP: " + OtpVal);
                consoleTxtBox.AppendText(Environment.NewLine + "At: " + dt);                
            }
            else
            {
                consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.OTP_ERROR);
            }

            consoleTxtBox.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// Codes outside 0–3, such as 7, fall to the default label instead of throwing.
        /// </summary>
        private string TranslateAlgorithm(byte algo)
        {
            string name = null;
            switch (algo)
            {
                case 0:
                    name = "SHA-1";
                    break;
                case 1:
                    name = "SHA-256";
                    break;
                case 2:
                    name = "SHA-512";
                    break;
                case 3:
                    name = "SM3";
                    break;
                default:
                    name = "unidentified algorithm";
                    break;
            }
            return name;
        }

        /// <summary>
        /// Only 0 and 1 have names; every other byte yields the default label.
        /// </summary>
        private string TranslateRTCType(byte rtcType)
        {
            string type = null;
            switch (rtcType)
            {
                case 0:
                    type = "Internal RTC";
                    break;
                case 1:
                    type = "External RTC";
                    break;              
                default:
                    type = "unidentified RTC";
                    break;
            }
            return type;
        }
    }
}
