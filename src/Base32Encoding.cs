using System;

namespace EdgeProgramerOne
{
    /// <summary>
    /// RFC 4648 base32 (A-Z, 2-7) in either case, 5 bits a character. The bits of a partial last
    /// byte are dropped, so 16 characters give 10 bytes.
    /// </summary>
    public static class Base32Encoding
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static byte[] ToBytes(string input)
        {
            byte[] bytes = new byte[input.Length * 5 / 8];
            int buffer = 0;
            int bitCount = 0;
            int index = 0;

            foreach (char c in input.ToUpperInvariant())
            {
                int value = Alphabet.IndexOf(c);
                if (value < 0)
                    throw new FormatException("Not a base32 character: " + c);

                // Only the bits not yet written are kept, so the buffer never overflows.
                buffer = ((buffer << 5) | value) & 0xFFF;
                bitCount += 5;
                if (bitCount >= 8)
                {
                    bitCount -= 8;
                    bytes[index++] = (byte)(buffer >> bitCount);
                }
            }

            return bytes;
        }
    }
}
