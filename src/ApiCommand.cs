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
            // iRetSN is not read; callers detect failure by an empty serial string.
            int iRetSN = NFCApi.NFCApiWrapper.ReadTokenSN(usedReader, ByrSN);
            string serialNumber = Encoding.Default.GetString(ByrSN).TrimEnd('\0');

            return serialNumber;
        }

        public static string GetCurrentOTP()
        {
            // Vars
            byte[] byrKeySlot = new byte[1];
            byte[] byrOTP = new byte[10];
            uint[] UintCredBal = new uint[1];
            uint[] FreeMem = new uint[1];
            uint[] UsedMem = new uint[1];

            // Processes
            string usedReader = ConnectReader().Item2;
            // byrKeySlot[0] is always 0, so this reads key slot 0.
            int iRetNFC = NFCApi.NFCApiWrapper.ReadTokenOTP(usedReader, byrKeySlot[0], byrOTP, UintCredBal, FreeMem, UsedMem);
            string otp = Encoding.Default.GetString(byrOTP).TrimEnd('\0');
            
            return otp;
        }

        public static byte GetRandomNumber()
        {
            byte[] byrRN = new byte[1];
            byte[] byrKSMap = new byte[1];
            uint[] UintCredBal = new uint[1];
            byte[] byrAppletVersion = new byte[1];
            byte[] byrTagVersion = new byte[1];
            byte[] byrHWProtected = new byte[1];

            string usedReader = ConnectReader().Item2;
            int iRetInfo = NFCApi.NFCApiWrapper.ReadTokenInfo(usedReader, byrRN, byrKSMap, UintCredBal, byrAppletVersion, byrTagVersion, byrHWProtected);

            // This is the byte that BurnSeed receives as bRan. It is 0 if ReadTokenInfo leaves the
            // buffer untouched.
            return byrRN[0];
        }
    }
}
