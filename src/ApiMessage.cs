/*
 * Holds the fixed console messages the pages show: lines starting with "> " report progress, and
 * "[Error]" or "[!]" lines report failures. CONN_SUCCESS and FILE_WRITE_ERROR are prefixes that
 * callers complete with the reader name or the file path.
 */
namespace EdgeProgrammerOne
{
    public class ApiMessage
    {
        // Strings
        public static string CONN_SUCCESS = "> Connected to reader: ";
        public static string CONN_ERROR = "[Error] Cannnot connect to reader";
        public static string INFO_ERROR = "[Error] Cannot get HyperOTP info. Please check reader and device connection.";
        public static string OTP_ERROR = "[Error] Cannot get OTP. Please check for reader and device connection.";
        public static string PROGRAM_SUCCESS = "> Device has been programmed successfully";
        public static string PROGRAM_ERROR = "[Error] Cannot program device. Please check for reader and device connection.";
        public static string KEYCODE_INCORRECT = "[Error] Input keycode is not in correct format";
        public static string KEYCODE_EMPTY = "[Error] Input keycode is empty or incorrect";
        public static string SERIAL_EMPTY = "[Error] Cannot read device serial number";
        public static string FILE_DIALOG_WARNING = "[!] Unable to select keycode file.";
        public static string FILE_KEYCODE_INCORRECT = "[Error] Incorrect recorded keycode format";
        public static string RECORD_NOT_MATCHED = "[Error] Cannot find matched record";
        /// <summary>
        /// BundleView appends the record file path, a colon and the exception message to this
        /// prefix.
        /// </summary>
        public static string FILE_WRITE_ERROR = "[Error] Cannot write record to ";
    }
}
