using System;
using EdgeProgrammerOne;
using Xunit;

/// <summary>
/// Runs on the reader's stand-in library (stubs/NFCCardOTPApi.c), whose token lies on the reader
/// while NFC_TOKEN_SERIAL is set. Its state lives in this process, so these run in order here.
/// </summary>
public class ApiCommandTests
{
    [Fact]
    public void ConnectsReadsSerialAndOtpAfterBurningSeed()
    {
        Tuple<int, string> connection = ApiCommand.ConnectReader();
        Assert.Equal(NFCApi.NFCRETURN.NFCOTPCOMM_SUCC, connection.Item1);
        Assert.NotEmpty(connection.Item2);
        Assert.DoesNotContain("\0", connection.Item2);

        Environment.SetEnvironmentVariable("NFC_TOKEN_SERIAL", null);
        Assert.Equal("", ApiCommand.GetSerialNumber());

        Environment.SetEnvironmentVariable("NFC_TOKEN_SERIAL", "T0012345");
        Assert.Equal("T0012345", ApiCommand.GetSerialNumber());
        Assert.Equal("", ApiCommand.GetCurrentOTP());

        int burned = NFCApi.NFCApiWrapper.BurnSeed(connection.Item2, "3132333435363738393031323334353637383930", 30, 6, ApiCommand.GetRandomNumber());
        Assert.Equal(NFCApi.NFCRETURN.NFCOTPCOMM_SUCC, burned);
        Assert.Matches(@"^[0-9]{6}$", ApiCommand.GetCurrentOTP());
    }
}
