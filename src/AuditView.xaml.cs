/*
 * Checks whether a token's clock still matches its recorded seed. A text file of
 * "serial,keycode,interval" lines is loaded into three parallel lists. The check reads the token's
 * serial, takes the first record with that serial and reads the token's current OTP. It then
 * prints the six-digit codes computed for five time steps around now, marking any code equal to
 * the token's OTP with " *". The lists persist across loads until Reset empties them and disables
 * the check button again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Collections.Generic;
using EdgeProgrammerOne;

namespace EdgeProgrammerOne
{
    public partial class AuditView : UserControl
    {
        /// <summary>
        /// serialList, keycodeList and intervalList share indexes: entry i of each comes from the
        /// same file line, and listLength counts those entries.
        /// </summary>
        List<string> serialList;
        List<string> keycodeList;
        List<string> intervalList;
        int[] intervalWindows;
        int listLength;

        public AuditView()
        {
            InitializeComponent();
            serialList = new List<string>();
            keycodeList = new List<string>();
            intervalList = new List<string>();
            // Offsets in whole intervals around the current time; with a 30-second interval they
            // cover -60, -30, 0, +30 and +60 seconds.
            intervalWindows = new int[]{-2,-1,0,1,2};
            listLength = 0;
            this.checkBtn.IsEnabled = false;
        }

        private void BrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Open Dialog for TXT List
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                InitialDirectory = Directory.GetCurrentDirectory(),
                Filter = "Text files (*.txt)|*.txt",

            };
            string fileName;
            if (openFileDialog.ShowDialog() == true)
            {
                fileName = openFileDialog.SafeFileName;
                filePathTxt.Text = openFileDialog.FileName;
            }
            else
            {
                this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.FILE_DIALOG_WARNING + Environment.NewLine);
                return;
            }

            using (StreamReader file = new StreamReader(filePathTxt.Text))
            {
                while (!file.EndOfStream)
                {
                    string str = file.ReadLine();
                    string[] splitStr = str.Split(',');

                    // A line with fewer than three fields stops the load, and lines read before it
                    // stay in the lists and are counted. This load then does not enable the check
                    // button.
                    if (splitStr.Count() < 3)
                    {
                        this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.FILE_KEYCODE_INCORRECT + Environment.NewLine);
                        file.Close();
                        return;
                    }

                    this.serialList.Add(splitStr[0]);
                    this.keycodeList.Add(splitStr[1]);
                    this.intervalList.Add(splitStr[2]);
                    this.listLength += 1;
                }

                if (this.listLength > 0)
                {
                    this.checkBtn.IsEnabled = true;
                }

                this.consoleTxtBox.Text = "> " + this.listLength.ToString() + " recorded data in " + fileName;
            }
        }

        private void ConnectBtn_Click(object sender, RoutedEventArgs e)
        {
            Tuple<int, string> result = ApiCommand.ConnectReader();
            int iRet = result.Item1;
            string reader = result.Item2;

            // Only NFCOTPCOMM_SUCC counts as connected, the same test BundleView uses.
            if (iRet == NFCApi.NFCRETURN.NFCOTPCOMM_SUCC)
            {
                this.consoleTxtBox.Text = ApiMessage.CONN_SUCCESS + reader;
            }
            else
            {
                this.consoleTxtBox.Text = ApiMessage.CONN_ERROR;
            }
            this.consoleTxtBox.AppendText(Environment.NewLine);
        }

        private void CheckBtn_Click(object sender, RoutedEventArgs e)
        {
            string serial = ApiCommand.GetSerialNumber();
            if (string.IsNullOrEmpty(serial))
            {
                this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.SERIAL_EMPTY + Environment.NewLine);
                return;
            }

            string matchedKeycode = null;
            int matchedInterval = 0;
            // The loop breaks on the first equal serial, so when serials are duplicated the
            // earliest loaded record is used.
            for (int i=0; i < this.listLength; i++)
            {
                if (serial == this.serialList[i])
                {
                    matchedKeycode = this.keycodeList[i];
                    matchedInterval = int.Parse(this.intervalList[i]);
                    break;
                }
            }

            // No matching serial leaves matchedKeycode null, and a recorded interval of 0 is
            // handled the same way, which also keeps GenerateTOTP from dividing by zero.
            if (string.IsNullOrEmpty(matchedKeycode) || matchedInterval == 0)
            {
                this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.RECORD_NOT_MATCHED + Environment.NewLine);
                return;
            }

            this.consoleTxtBox.AppendText(Environment.NewLine + "> Checking OTP values: ");
            this.consoleTxtBox.AppendText(Environment.NewLine + serial + " | " + matchedKeycode + " | " + matchedInterval);
            this.consoleTxtBox.AppendText(Environment.NewLine + "--------------------");

            string otp = ApiCommand.GetCurrentOTP();
            if (string.IsNullOrEmpty(otp))
            {
                this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.OTP_ERROR + Environment.NewLine);
                return;
            }

            this.consoleTxtBox.AppendText(Environment.NewLine + "Current OTP: " + otp);
            this.consoleTxtBox.AppendText(Environment.NewLine + "--------------------");
            foreach (int window in this.intervalWindows)
            {
                // Each window shifts the time by window × interval seconds; for example, window -1
                // with interval 60 computes the code for one minute ago.
                string genCode = GenerateTOTP(matchedKeycode, matchedInterval, DateTime.Now.AddSeconds(window*matchedInterval), DateTime.UtcNow.AddSeconds(window*matchedInterval));
                string intervalCode = (window*matchedInterval).ToString();
                // Labels read like "[-60]", "[000]" or "[+30]": zero gets three digits and
                // positive offsets get a plus sign.
                if (window == 0)
                    intervalCode = "000";
                if (window > 0)
                    intervalCode = "+" + intervalCode;
                if (genCode == otp)
                    genCode = genCode + " *";
                this.consoleTxtBox.AppendText(Environment.NewLine + "[" + intervalCode + "]" + "\t" + genCode);
            }
            this.consoleTxtBox.AppendText(Environment.NewLine + "--------------------");
            this.consoleTxtBox.AppendText(Environment.NewLine);
        }

        private void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            this.filePathTxt.Clear();
            this.serialList.Clear();
            this.keycodeList.Clear();
            this.intervalList.Clear();
            this.listLength = 0;
            this.checkBtn.IsEnabled = false;
            this.consoleTxtBox.Clear();
        }

        private string GenerateTOTP(string keycode, int interval, DateTime datetimeCal, DateTime datetimeCalUTC)
        {
            string OTPCode = "";
            // The keycode is read as hex, two characters per key byte, so a 40-character seed
            // gives a 20-byte HMAC key.
            byte[] input = new byte[keycode.Length / 2];

            for (int i = 0; i < keycode.Length; i += 2)
            {
                input[i / 2] = Convert.ToByte(keycode.Substring(i, 2), 16);
            }

            var unixTime = ToUnixTime(datetimeCalUTC);
            // Integer division gives the time-step counter; for example, Unix time 89 with
            // interval 30 gives step 2, and 90 starts step 3.
            var timestep = unixTime / interval;
            var timestepbyte = BitConverter.GetBytes(timestep);
            
            // BitConverter uses host byte order; reversing puts the counter's most significant
            // byte first on little-endian hosts.
            Array.Reverse(timestepbyte);

            using (var sha1 = new HMACSHA1(input))
            {
                var hash = sha1.ComputeHash(timestepbyte);
                // The low four bits of the hash's last byte pick an offset from 0 to 15, so the
                // four bytes read end at index 18 at most; for example, a last byte of 0x5A gives
                // bytes 10 to 13.
                var offset = hash.Last() & 0x0F;

                // Masking the top bit keeps the 31-bit result non-negative before the modulo.
                var part1 = (hash[offset] & 0x7F) << 24;
                var part2 = hash[offset + 1] << 16;
                var part3 = hash[offset + 2] << 8;
                var part4 = hash[offset + 3];

                var bin_code = part1 | part2 | part3 | part4;

                // The modulo keeps the last six decimal digits and PadLeft restores leading zeros,
                // so 12345 becomes "012345".
                OTPCode = (bin_code % 1000000).ToString().PadLeft(6, '0');
            }
            
            return OTPCode;
        }

        private static long ToUnixTime(DateTime dateTime)
        {
            var timeSpan = (dateTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            // Floors to whole seconds, so a time within a step counts in that step.
            return Convert.ToInt64(Math.Floor(timeSpan.TotalSeconds));
        }
    }
}
