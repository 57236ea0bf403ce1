using Xunit;

namespace BririMex.Tests
{
    /// <summary>
    /// The Intelligent Mail barcode, through the native replacement in stubs/usps4cb.
    /// </summary>
    public class BarcodeTests
    {
        private readonly ICTSExtensions mobjExt = new WELVANIXExtensions();

        [Fact]
        public void EncodeZipToIMB_GivesTheSpecificationsExample()
        {
            // The 20-digit tracking code and the 11-digit routing code give 65 bars, one letter
            // each.
            Assert.Equal("AADTFFDFTDADTAADAATFDTDDAAADDTDTTDAFADADDDTFFFDDTTTADFAAADFTDAADA", mobjExt.EncodeZipToIMB_USPS4CB("01234567094987654321", "01234567891"));
        }

        [Fact]
        public void EncodeZipToIMB_TooShortTrackingGivesEmpty()
        {
            // A 10-digit tracking code gives an empty string rather than an exception.
            Assert.Equal("", mobjExt.EncodeZipToIMB_USPS4CB("0123456709", "01234567891"));
        }
    }
}
