/*
 * Checks that a base32 key in either letter case turns into one hex string, and that the base32
 * and hex checks both refuse empty, padded, spaced and prefixed text.
 */
using EdgeProgrammerOne;
using Xunit;

public class Base32Tests
{
    [Theory]
    [InlineData("JBSWY3DPEHPK3PXP")]
    [InlineData("jbswy3dpehpk3pxp")]
    public void ConvertsBase32KeyToPaddedHex(string key)
    {
        string hex = FunctionalUtil.convertBase32toHexdecimal(key);

        // The 16 characters give 10 bytes, which is 20 hex digits, and 20 zeros follow them, so
        // the result has 40 digits.
        Assert.Equal("48656C6C6F21DEADBEEF" + new string('0', 20), hex);
        Assert.True(FunctionalUtil.isHexdecimal(hex));
    }

    [Fact]
    public void KeycodeChecksRefuseEmptyPaddedSpacedAndPrefixedText()
    {
        foreach (string text in new[] { "", "JBSWY3DP=", "JBSW Y3DP", "0xABCD" })
        {
            Assert.False(FunctionalUtil.isBase32(text), text);
            Assert.False(FunctionalUtil.isHexdecimal(text), text);
        }
    }
}
