/*
 * Handles the programming page: the connect buttons show reader status, and the program buttons
 * write an OTP seed to the token through NFCApiWrapper.BurnSeed. Two entry paths feed
 * ApiProgramCard. One takes a hex key and an interval from the combo box. The other takes a Base32
 * key, converts it to hex and fixes the interval at 30. Both use an OTP length of 6 and clear the
 * key fields after success.
 */
using NFCApi;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EdgeProgrammerOne
{
    /// <summary>
    /// Interaction logic for ProgramView.xaml
    /// </summary>
    public partial class ProgramView : UserControl
    {
        public ProgramView()
        {
            InitializeComponent();
        }

        private void OathConnectBtn_Click(object sender, RoutedEventArgs e)
        {
            ApiConnectCard();
        }

        private void GaConnectBtn_Click(object sender, RoutedEventArgs e)
        {
            ApiConnectCard();
        }

        private void OathProgramBtn_Click(object sender, RoutedEventArgs e)
        {
            var keycode = this.hexKeycodeTxt.Text;
            // The interval comes from the selected item's Tag, so a Tag of "60" gives 60. With
            // nothing selected, reading Tag from the null item throws.
            uint interval = (uint)Int32.Parse(((ComboBoxItem)intervalCombo.SelectedItem).Tag.ToString());
            ApiProgramCard(keycode, interval);
        }

        private void GaProgramBtn_Click(object sender, RoutedEventArgs e)
        {
            // Empty or non-Base32 text stops here with KEYCODE_EMPTY, so the converter only ever
            // sees valid Base32.
            if (String.IsNullOrEmpty(this.base32KeycodeTxt.Text) || !FunctionalUtil.isBase32(this.base32KeycodeTxt.Text))
            {
                consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.KEYCODE_EMPTY);
            }
            else
            {
                var keycode = FunctionalUtil.convertBase32toHexdecimal(this.base32KeycodeTxt.Text);
                uint interval = 30;
                ApiProgramCard(keycode, interval);
            }
        }

        private void ApiConnectCard()
        {
            var apiResult = ApiCommand.ConnectReader();
            var result = apiResult.Item1;
            var readerName = apiResult.Item2;
            // Assigning Text rather than appending clears earlier console output on each connect.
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

        private void ApiProgramCard(string keycode, uint interval)
        {            
            uint otp_length = 6;
            var rdn = ApiCommand.GetRandomNumber();

            // Only the name is used; the connect status is not checked.
            var readerName = ApiCommand.ConnectReader().Item2;

            // This hex check guards both paths, so a bad hex key typed in the text box reports
            // KEYCODE_INCORRECT and nothing is written to the token.
            if (keycode != null && FunctionalUtil.isHexdecimal(keycode))
            {
                var result = NFCApiWrapper.BurnSeed(readerName, keycode, interval, otp_length, rdn);
                if (result == NFCRETURN.NFCOTPCOMM_SUCC)
                {
                    consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.PROGRAM_SUCCESS);
                    this.hexKeycodeTxt.Clear();  // Clear keycode field
                    this.base32KeycodeTxt.Clear(); // Clear keycode field
                }
                else {
                    consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.PROGRAM_ERROR);
                }
            }
            else
            {                
                consoleTxtBox.AppendText(Environment.NewLine + ApiMessage.KEYCODE_INCORRECT);
            }

            consoleTxtBox.AppendText(Environment.NewLine);
        }

    }
}
