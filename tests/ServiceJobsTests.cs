using System;
using System.IO;
using Xunit;

namespace BririMex.Tests
{
    /// <summary>
    /// The jobs that call outside services, run against the stand-in that stubs/start starts
    /// (see stubs/StandIn and its data files).
    /// </summary>
    public class ServiceJobsTests
    {
        private const string mucUniteURL = "http://127.0.0.1:5080/people/";
        private const string mucUniteToken = "unite-standin-token";
        private readonly ICTSExtensions mobjExt = new WELVANIXExtensions();

        [Fact]
        public void Web_GetLatestVersion_OfTypeAndRelease()
        {
            Assert.Equal("20161013", mobjExt.Web_GetLatestVersion("Staff", "8.0"));
        }

        [Fact]
        public void Web_GetLatestRelease_OfType()
        {
            Assert.Equal("2.1", mobjExt.Web_GetLatestRelease("Web"));
        }

        [Fact]
        public void Web_ReportError_IsLogged()
        {
            // The Guid makes this run's record findable in a log that keeps growing across runs.
            // The angle brackets check that the text is escaped.
            string strText = "Object <variable> not set " + Guid.NewGuid().ToString("N");
            string strReply = mobjExt.Web_ReportError("1.0.0.0", "91", strText, 120, "SaveMember", "modMembers", "8.0.1", "SUP-1", 2, "jdoe", "PC1", "Grace Church", "Springfield", "IL", "555-123-4567", "office@grace.example");

            Assert.Equal("<LogError>Logged</LogError>", strReply);
            // This climbs from the test output folder to the repository root, so it depends on the
            // build output layout.
            string strLog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/run/errors.log"));
            // The log holds the escaped text, with ErrorText, ErrorLine and RoutineName adjacent
            // in this order.
            Assert.Contains("<ErrorText>" + strText.Replace("<", "&lt;").Replace(">", "&gt;") + "</ErrorText><ErrorLine>120</ErrorLine><RoutineName>SaveMember</RoutineName>", strLog);
        }

        [Fact]
        public void Vanco_LoginThenFundHistoryLoadsOfferings()
        {
            string strSessionID = mobjExt.VancoGetSessionID("churchadmin", "Offering2016", out string strErrorMsg, true);
            Assert.Equal("", strErrorMsg);
            Assert.Matches("^[0-9a-f]{32}$", strSessionID);

            string strHistory = mobjExt.VancoGetFundHistory("ES10001", strSessionID, "2016-10-01", "2016-10-10", out strErrorMsg, true);
            Assert.Equal("", strErrorMsg);
            WELVANIXExtensions.VancoOfferingCollection colOfferings = mobjExt.VancoLoadOfferingsFromXML(strHistory, out strErrorMsg);
            Assert.Equal(2, colOfferings.Count());
            // Item is zero-based, so Item(1) is the second offering.
            Assert.Equal("4711001", colOfferings.Item(1).TransactionRef);
            Assert.Equal("Missions", colOfferings.Item(1).FundName);
        }

        [Fact]
        public void Vanco_ErrorsComeBackAsMessages()
        {
            string strErrorMsg;
            // The return value carries the "ERROR: " prefix and strErrorMsg does not. Both keep
            // the double space and the trailing newline.
            Assert.Equal("ERROR: Your password or user ID are incorrect.  (Error 378)\n", mobjExt.VancoGetSessionID("churchadmin", "wrong", out strErrorMsg, false));
            Assert.Equal("Your password or user ID are incorrect.  (Error 378)\n", strErrorMsg);

            string strSessionID = mobjExt.VancoGetSessionID("churchadmin", "Offering2016", out strErrorMsg, false);
            // The session is valid, so the 381 here comes from the unknown client ID.
            Assert.Equal("ERROR: You've entered an invalid client ID. (Error 381)\n", mobjExt.VancoGetFundHistory("ES99999", strSessionID, "2016-01-01", "2016-12-31", out strErrorMsg, false));
        }

        [Fact]
        public void Unite_PutThenGetShowsTheChange()
        {
            string strEmail = Guid.NewGuid().ToString("N") + "@example.org";
            string strReturnCode = "";
            // The accented name checks that non-ASCII text survives the round trip.
            Assert.Equal("OK (Trace=115)", mobjExt.UnitePutPeople(mucUniteURL + "1", mucUniteToken, "{\"id\":1,\"first_name\":\"Renée\",\"email\":\"" + strEmail + "\"}", ref strReturnCode));

            strReturnCode = "";
            string strPerson = mobjExt.UniteGetPeople(mucUniteURL + "1", mucUniteToken, 1, ref strReturnCode);
            Assert.Equal("OK", strReturnCode);
            Assert.Contains(strEmail, strPerson);
            Assert.Contains("\"first_name\":\"Renée\"", strPerson);
        }

        [Fact]
        public void Unite_ErrorsComeBackAsMessages()
        {
            // This value shows that a blank or null token returns before the return code is
            // touched.
            string strReturnCode = "unchanged";
            Assert.Equal("MISSING CREDENTIALS", mobjExt.UniteGetPeople(mucUniteURL + "1", "  ", 1, ref strReturnCode));
            Assert.Equal("MISSING CREDENTIALS", mobjExt.UnitePutPeople(mucUniteURL + "1", null, "{}", ref strReturnCode));
            Assert.Equal("unchanged", strReturnCode);

            // A refused GET gives a "100 : " message, while a refused PUT gives status and body
            // and also sets the return code.
            Assert.StartsWith("100 : ", mobjExt.UniteGetPeople(mucUniteURL + "1", "wrong", 1, ref strReturnCode));
            Assert.Equal("Unauthorized -- {\"error\":\"Unauthorized\"}", mobjExt.UnitePutPeople(mucUniteURL + "1", "wrong", "{}", ref strReturnCode));
            Assert.Equal("Unauthorized -- {\"error\":\"Unauthorized\"}", strReturnCode);

            // Nothing listens on port 1, so there is no response to read.
            Assert.StartsWith("An error occurred after line 110: ", mobjExt.UnitePutPeople("http://127.0.0.1:1/people/1", mucUniteToken, "{}", ref strReturnCode));
        }
    }
}
