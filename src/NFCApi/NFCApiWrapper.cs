/*
 * Declares the C# entry points into the native NFCCardOTPApi.dll and the status codes it returns.
 * The NFCApiWrapper methods map one-to-one onto exported functions, all using the Cdecl
 * convention. Their string arguments are passed as ANSI C strings by the default DllImport
 * marshaling. Outputs come back through arrays the caller allocates: the marshaler passes a
 * pointer to the first element, and the native code writes through it. Callers compare each int
 * result with NFCRETURN.NFCOTPCOMM_SUCC.
 */
using System;
using System.Runtime.InteropServices;

namespace NFCApi
{
    public static class NFCRETURN
    {       
        /// <summary>
        /// Success is 0xAA, not zero, so a zero return does not mean success. The error codes shown
        /// fall in the 0x1002xxxx, 0x1003xxxx and 0x1005xxxx groups.
        /// </summary>
        public const int NFCOTPCOMM_SUCC = 0xAA;
        public const int NFCOTPCOMM_ERR_CREATECONTEXT = 0x10030010;
        public const int NFCOTPCOMM_ERR_SDCONNECT = 0x10030011;
        public const int NFCOTPCOMM_ERR_SDLIST = 0x10030012;
        public const int NFCOTPCOMM_ERR_SDTRANSMIT = 0x10030013;
        public const int NFCOTPCOMM_ERR_RXREER = 0x10020010;
        public const int NFCOTPCOMM_ERR_CHKSUM = 0x10020014;
        public const int NFCOTPCOMM_ERR_MALLOC = 0x10020015;
        public const int NFCOTPCOMM_ERR_HEXTOBYTES = 0x10020016;
        public const int NFCOTPCOMM_ERR_INNERSUM = 0x10020017;
        public const int NFCOTPCOMM_ERR_PARAMS = 0x10050010;
        public const int NFCOTP_COM18 = 0x0;
        public const int NFCOTP_COM18CLOSE = 0x1;             
    }

    public static class NFCApiWrapper
    {
        /// <summary>
        /// The managed array supplies the memory the function writes into, and buffsize is a
        /// separate length argument.
        /// </summary>
        [DllImport("NFCCardOTPApi.dll", 
                    EntryPoint = "ListDevices", 
                    CallingConvention = CallingConvention.Cdecl )]
        public static extern int ListDevices(
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 64)] byte[] readers,
            UInt32 buffsize);

        /// <summary>
        /// Each output parameter is an array so the native function can write a single value into
        /// element 0. For example, nInterval[0] holds the interval after the call.
        /// </summary>
        [DllImport("NFCCardOTPApi.dll", 
                    EntryPoint = "readTokenInfo",
                    CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReadTokenInfo(string readers, 
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] byte[] rnd, 
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] byte[] alg, 
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] UInt32[] nInterval,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] byte[] rtcType,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] byte[] versions,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] byte[] smallVer);

        /// <summary>
        /// seed goes out as an ANSI string, which ProgramView fills with hex text. nPeriod, nOtpLen
        /// and rnd are passed by value.
        /// </summary>
        [DllImport("NFCCardOTPApi.dll", 
                    EntryPoint = "burnSeed",          
                    CallingConvention = CallingConvention.Cdecl)]
        // burnSeed(const char *readers,const char *seed,uint32_t nPeriod,uint32_t nOtpLen,uint8_t rnd);
        public static extern int BurnSeed(string readers,string seed, UInt32 nPeriod, UInt32 nOtpLen, byte rnd);

        /// <summary>
        /// rtcType is an input passed by value, while otp and the three uint arrays are outputs
        /// filled by the native call.
        /// </summary>
        [DllImport("NFCCardOTPApi.dll", 
                    EntryPoint = "readTokenOTP",
                    CallingConvention = CallingConvention.Cdecl)]
        // readTokenOTP(const char *readers,uint8_t rtcType,uint8_t *otp,uint32_t *nOtpLen,uint32_t *nInterval,uint32_t *tkTime)
        public static extern int ReadTokenOTP(  string readers,
                                                byte rtcType,
                                                [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] otp,
                                                [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] UInt32[] nOtpLen,
                                                [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] UInt32[] nInterval,
                                                [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] UInt32[] tkTime);

        [DllImport("NFCCardOTPApi.dll",
                    EntryPoint = "readTokenSN",
                    CallingConvention = CallingConvention.Cdecl)]
        // uint32_t readTokenSN(const char* readers, uint8_t *serial);
        public static extern int ReadTokenSN(
            string readers,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] serial);


        [DllImport("NFCCardOTPApi.dll",
                    EntryPoint = "CloseBurnCom",
                    CallingConvention = CallingConvention.Cdecl)]
        // uint32_t CloseBurnCom(const char *readers, int typeCom);
        public static extern int CloseBurnCom(string readers, int typeCom);

        /// <summary>
        /// Without MarshalAs, the byte array is still passed as a pointer to its first element, so
        /// the caller must allocate it large enough.
        /// </summary>
        [DllImport("NFCCardOTPApi.dll",
                    EntryPoint = "GetOTPValue",
                    CallingConvention = CallingConvention.Cdecl)]
        // uint32_t GetOTPValue(const char *readers, uint8_t *Otpvalue);
        public static extern int GetOTPValue(string readers, byte[] Otpvalue);
    }
}
