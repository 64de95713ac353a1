/*
 * Static helpers that check keycode text formats, turn base32 keycodes into hex and open the
 * compiled help file.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;
using EdgeProgramerOne;

namespace EdgeProgrammerOne
{
    public class FunctionalUtil
    {
        public static bool isHexdecimal(string input)
        {
            // The anchors require the whole input to be one or more hex digits, so an empty string
            // fails.
            Regex re = new Regex(@"\A\b[0-9a-fA-F]+\b\Z");
    
            if (re.IsMatch(input))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool isBase32(string input)
        {
            Regex re = new Regex(@"\A\b[2-7a-zA-Z]+\b\Z");
    
            if (re.IsMatch(input))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static string convertBase32toHexdecimal(string base32Input)
        {
            int bits = 40;
            byte[] base32 = Base32Encoding.ToBytes(base32Input);
            // Removing the dashes leaves two uppercase hex characters per byte.
            string Input = BitConverter.ToString(base32).Replace("-", string.Empty);
    
            // Shorter results are right-padded with '0' to 40 characters; for example, 10 decoded
            // bytes give 20 characters plus 20 zeros. Longer results are kept whole.
            if (Input.Length < bits)
            {
                var paddingLen = bits - Input.Length;
                for (int i = 1; i <= paddingLen; i++)
                {
                    Input = Input + "0";
                }
            }
            return Input;
        }

        public static void ShowHelpDoc()
        {
            System.Windows.Forms.Help.ShowHelp(null, "HyperOTPNFCProgrammerHelp.chm");
        }
    }
}
