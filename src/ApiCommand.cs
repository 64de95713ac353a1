using System;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace EdgeProgrammerOne
{
    /// <summary>
    /// Every call lists the readers again and uses the returned name, so no reader state is kept
    /// between calls.
    /// </summary>
    public static class ApiCommand
    {
        // Constants
        private const int BUFF_LEN = 256;

        /// <summary>
        /// Item1 is the raw API return code, which the pages treat as success only when it is
        /// NFCRETURN.NFCOTPCOMM_SUCC.
        /// Item2 is the reader name, empty if the buffer stayed zeroed.
        /// </summary>
        public static Tuple<int, string> ConnectReader()
        {
            // Vars
            UInt32 iBufferSize = BUFF_LEN;
            byte[] byrList = new byte[BUFF_LEN];

            // Processes
            int result = NFCApi.NFCApiWrapper.ListDevices(byrList, iBufferSize);
            // Encoding.Default is the system ANSI code page, and trailing NUL padding is removed.
            string reader = Encoding.Default.GetString(byrList).TrimEnd('\0');

            return new Tuple<int, string>(result, reader);
        }

        public static string GetSerialNumber()
        {
            // Vars
            byte[] ByrSN = new byte[BUFF_LEN];

            // Processes
            string usedReader = ConnectReader().Item2;
            // The return code is not read; callers detect failure by an empty serial string.
            NFCApi.NFCApiWrapper.ReadTokenSN(usedReader, ByrSN);
            string serialNumber = Encoding.Default.GetString(ByrSN).TrimEnd('\0');

            return serialNumber;
        }

        public static string GetCurrentOTP()
        {
            // Vars
            byte[] byrRtcType = new byte[1];
            byte[] byrOTP = new byte[10];
            uint[] UintOtpLen = new uint[1];
            uint[] UintInterval = new uint[1];
            uint[] UintTkTime = new uint[1];

            // Processes
            string usedReader = ConnectReader().Item2;
            // byrRtcType[0] is always 0, so the call gets RTC type 0.
            NFCApi.NFCApiWrapper.ReadTokenOTP(usedReader, byrRtcType[0], byrOTP, UintOtpLen, UintInterval, UintTkTime);
            string otp = Encoding.Default.GetString(byrOTP).TrimEnd('\0');
            
            return otp;
        }

        public static byte GetRandomNumber()
        {
            byte[] byrRN = new byte[1];
            byte[] byrAlg = new byte[1];
            uint[] UintInterval = new uint[1];
            byte[] byrRtcType = new byte[1];
            byte[] byrVersions = new byte[1];
            byte[] byrSmallVer = new byte[1];

            string usedReader = ConnectReader().Item2;
            NFCApi.NFCApiWrapper.ReadTokenInfo(usedReader, byrRN, byrAlg, UintInterval, byrRtcType, byrVersions, byrSmallVer);

            // This is the byte that BurnSeed receives as bRan. It is 0 if ReadTokenInfo leaves the
            // buffer untouched.
            return byrRN[0];
        }
    }
}
