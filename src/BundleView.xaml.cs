/*
 * Programs tokens one at a time with new random seeds and keeps a record of each. The connect
 * button only reports the reader. Programming reads the reader name, the token's random byte and
 * its serial, then writes a 40-hex-character seed with the chosen interval and a 6-digit length.
 * On success it appends "serial,seed,interval" to the record file, which is the line format the
 * OTP check page loads. The record file path joins the folder and file name boxes with a
 * backslash, and it starts as keycode_records.txt in the current directory.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Security.Cryptography;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using EdgeProgrammerOne;

namespace EdgeProgrammerOne
{
    public partial class BundleView : UserControl
    {
        public BundleView()
        {
            InitializeComponent();
            this.folderPathTxt.Text = Directory.GetCurrentDirectory();
            this.fileNameTxt.Text = "keycode_records.txt";
        }

        private void SelectFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            // The picker opens at the folder in the box and replaces the box text only when a
            // folder is confirmed.
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            dialog.InitialDirectory = this.folderPathTxt.Text;
            dialog.IsFolderPicker = true;
            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                this.folderPathTxt.Text = dialog.FileName;
            }
        }

        private void ConnectBtn_Click(object sender, RoutedEventArgs e)
        {
            Tuple<int, string> result = ApiCommand.ConnectReader();
            int iRet = result.Item1;
            string reader = result.Item2;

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

        /// <summary>
        /// Order: make the seed, read the token's random byte, read the serial, burn the seed, then
        /// log. A record is written only after BurnSeed returns NFCOTPCOMM_SUCC.
        /// </summary>
        private void ProgramBtn_Click(object sender, RoutedEventArgs e)
        {
            // Process Keycode
            string programCode = GetRandomCode("0,1,2,3,4,5,6,7,8,9,A,B,C,D,E,F", 40);

            // Process Interval
            UInt32 UiInterval = (UInt32)Int32.Parse(((ComboBoxItem)this.intervalCombo.SelectedItem).Tag.ToString());

            // Process Connection
            string usedReader = ApiCommand.ConnectReader().Item2;
            // The random byte read from the token is passed unchanged to BurnSeed.
            byte bRan = ApiCommand.GetRandomNumber();

            // Process OTP Length
            UInt32 otpLength = 6;

            // Process Serial Number
            string serialNum = ApiCommand.GetSerialNumber();
            // An empty serial stops programming before anything is written to the token.
            if (string.IsNullOrEmpty(serialNum))
            {
                this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.SERIAL_EMPTY + Environment.NewLine);
                return;
            }

            // Process Programming Keycode
            if (programCode != null && FunctionalUtil.isHexdecimal(programCode))
            {
                // The seed is 40 hex chars (160 bits). The code length is always 6, and the interval
                // is the combo Tag, 30 or 60.
                int iRetSeed = NFCApi.NFCApiWrapper.BurnSeed(usedReader, programCode, UiInterval, otpLength, bRan);
                // The token is written before the file, so when the file write fails the record
                // line is shown in the console to be kept by hand.
                if (iRetSeed == NFCApi.NFCRETURN.NFCOTPCOMM_SUCC)
                {
                    // Compile Program String
                    string programStr = serialNum + "," + programCode + "," + UiInterval;

                    // Read Keycode Records
                    String filePath = this.folderPathTxt.Text + "\\" + this.fileNameTxt.Text;
                    // Holds the exception message if creating or appending the file fails; null
                    // means the record was written.
                    string writeError = null;
                    try
                    {
                        // A missing file is first created empty and reported in the console, and
                        // then the record is appended.
                        if (!File.Exists(filePath))
                        {
                            this.consoleTxtBox.AppendText(Environment.NewLine + "> Creating " + filePath + Environment.NewLine);
                            File.WriteAllText(filePath, "");
                        }

                        // Append Program Record
                        String appendStr = programStr + Environment.NewLine;
                        File.AppendAllText(filePath, appendStr);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the file calls, such as a bad path or denied access,
                        // is kept as text instead of ending the handler.
                        writeError = ex.Message;
                    }
                    // The success message and record line print whenever BurnSeed succeeded,
                    // before the line giving the write outcome.
                    this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.PROGRAM_SUCCESS);
                    this.consoleTxtBox.AppendText(Environment.NewLine + programStr + Environment.NewLine);
                    if (writeError == null)
                        this.consoleTxtBox.AppendText(Environment.NewLine + "> Writing record to " + filePath);
                    else
                        this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.FILE_WRITE_ERROR + filePath + ": " + writeError);
                }
                else
                {
                    this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.PROGRAM_ERROR);
                }
            }
            else
            {
                this.consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.KEYCODE_INCORRECT);
            }
            this.consoleTxtBox.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// Builds a string of CodeCount symbols drawn from the comma-separated alphabet allChar,
        /// using a cryptographic random number generator.
        /// </summary>
        private String GetRandomCode(String allChar, int CodeCount)
        {
            String[] AllCharArray = allChar.Split(',');
            String RandomCode = "";

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] randomBytes = new byte[4];

                for (int i = 0; i < CodeCount; i++)
                {
                    rng.GetBytes(randomBytes);
                    // Each symbol takes four fresh random bytes as an unsigned value reduced
                    // modulo the alphabet size. With 16 symbols, 2^32 divides evenly, so each hex
                    // digit is equally likely; for example, 0x1234567B gives index 11, "B".
                    uint value = BitConverter.ToUInt32(randomBytes, 0);
                    int t = (int)(value % (uint)AllCharArray.Length);
                    RandomCode += AllCharArray[t];
                }
            }

            return RandomCode;
        }
    }
}
