using System.Collections;
using Xunit;

namespace BririMex.Tests
{
    /// <summary>
    /// Loading offerings from a Vanco reply, and the two collections' cursors.
    /// </summary>
    public class VancoXmlTests
    {
        private readonly ICTSExtensions mobjExt = new WELVANIXExtensions();

        /// <summary>
        /// {0} is the TransactionRef, {1} is optional elements placed between CustomerRef and
        /// Credit, and {2} is the Funds content.
        /// </summary>
        private const string mucTransaction = "<Transaction><TransactionRef>{0}</TransactionRef><CustomerID>C1</CustomerID><CustomerRef>R1</CustomerRef>{1}<Credit>N</Credit>"
            + "<PaymentMethodRef>P1</PaymentMethodRef><DepositDate>2016-10-04</DepositDate><ProcessDate>2016-10-03</ProcessDate><SettlementDate>2016-10-05</SettlementDate>"
            + "<Funds>{2}</Funds></Transaction>";

        private static string Reply(params string[] strTransactions)
        {
            return ("<VancoWS><Response><Transactions>" + string.Concat(strTransactions) + "</Transactions></Response></VancoWS>");
        }

        private static string Fund(string strID, string strExtra = "")
        {
            // Every fund has FundID, FundName and FundAmount. strExtra adds optional fund elements
            // after them.
            return ("<Fund><FundID>" + strID + "</FundID><FundName>Fund " + strID + "</FundName><FundAmount>10.00</FundAmount>" + strExtra + "</Fund>");
        }

        [Fact]
        public void LoadOfferings_OnePerFundSharingTheTransaction()
        {
            // T1 has two funds and T2 has one, which gives three offerings.
            string strXML = Reply(string.Format(mucTransaction, "T1", "<CCStatus>Settled</CCStatus>", Fund("1", "<FundNote>Youth</FundNote>") + Fund("2")),
                                  string.Format(mucTransaction, "T2", "", Fund("3", "<FundTransactionFee>0.75</FundTransactionFee>")));
            WELVANIXExtensions.VancoOfferingCollection colOfferings = mobjExt.VancoLoadOfferingsFromXML(strXML, out string strErrorMsg);

            Assert.Equal("", strErrorMsg);
            Assert.Equal(3, colOfferings.Count());
            Assert.Equal("T1", colOfferings.Item(1).TransactionRef);
            // The second offering is T1's second fund, and it shares T1's transaction fields such
            // as CCStatus.
            Assert.Equal("2", colOfferings.Item(1).FundID);
            Assert.Equal("Settled", colOfferings.Item(1).CCStatus);
            Assert.Equal("Youth", colOfferings.Item(0).FundNote);
            // The cursor starts before the first item, so the first MoveNext lands on Item(0).
            Assert.True(colOfferings.MoveNext());
            Assert.Equal("1", ((WELVANIXExtensions.VancoOffering)colOfferings.Current).FundID);
        }

        [Fact]
        public void LoadOfferings_AbsentOptionalElementsGiveEmptyStrings()
        {
            WELVANIXExtensions.VancoOffering objOffering = mobjExt.VancoLoadOfferingsFromXML(Reply(string.Format(mucTransaction, "T1", "", Fund("1"))), out string strErrorMsg).Item(0);
            Assert.Equal("", objOffering.CCAuthDesc);
            Assert.Equal("", objOffering.CCStatus);
            Assert.Equal("", objOffering.ReturnCode);
            Assert.Equal("", objOffering.FundNote);
            Assert.Equal("", objOffering.FundTransactionFee);
        }

        [Fact]
        public void LoadOfferings_MissingRequiredElementGivesNullAndTrace()
        {
            // The fund lacks FundName, so the whole load gives null, and the message names trace
            // 135.
            string strXML = Reply(string.Format(mucTransaction, "T1", "", "<Fund><FundID>1</FundID><FundAmount>10.00</FundAmount></Fund>"));
            Assert.Null(mobjExt.VancoLoadOfferingsFromXML(strXML, out string strErrorMsg));
            Assert.StartsWith("Trace 135: ", strErrorMsg);

            // Unclosed XML fails earlier, at trace 100.
            Assert.Null(mobjExt.VancoLoadOfferingsFromXML("<VancoWS>", out strErrorMsg));
            Assert.StartsWith("Trace 100: ", strErrorMsg);
        }

        [Fact]
        public void LoadOfferings_ReplyWithoutTransactionsGivesEmptyCollection()
        {
            // An empty Transactions element gives an empty collection, not null.
            WELVANIXExtensions.VancoOfferingCollection colOfferings = mobjExt.VancoLoadOfferingsFromXML("<VancoWS><Response><Transactions/></Response></VancoWS>", out string strErrorMsg);
            Assert.Equal(0, colOfferings.Count());
            Assert.Equal("", strErrorMsg);
        }

        [Fact]
        public void OfferingCollection_CursorAndEnumerator()
        {
            WELVANIXExtensions.VancoOfferingCollection colOfferings = new WELVANIXExtensions.VancoOfferingCollection();
            colOfferings.Add(new WELVANIXExtensions.VancoOffering { FundID = "1" });
            colOfferings.Add(new WELVANIXExtensions.VancoOffering { FundID = "2" });

            Assert.True(colOfferings.MoveNext());
            Assert.True(colOfferings.MoveNext());
            Assert.Equal("2", ((WELVANIXExtensions.VancoOffering)colOfferings.Current).FundID);
            // MoveNext past the last item returns false. Reset then rewinds to before the first.
            Assert.False(colOfferings.MoveNext());
            colOfferings.Reset();
            Assert.True(colOfferings.MoveNext());
            Assert.Equal("1", ((WELVANIXExtensions.VancoOffering)colOfferings.Current).FundID);

            // GetEnumerator returns an ArrayList, not an IEnumerator. Assert.Same shows it holds
            // the same objects as Item.
            ArrayList colList = colOfferings.GetEnumerator();
            Assert.Equal(2, colList.Count);
            Assert.Same(colOfferings.Item(1), colList[1]);
        }

        [Fact]
        public void ErrorCollection_HoldsErrorsWithCursorAndEnumerator()
        {
            WELVANIXExtensions.VancoErrorCollection colErrors = new WELVANIXExtensions.VancoErrorCollection();
            colErrors.Add(new WELVANIXExtensions.VancoError { ErrorCode = "378", ErrorMessage = "Invalid Login" });
            colErrors.Add(new WELVANIXExtensions.VancoError { ErrorCode = "381", ErrorMessage = "Invalid ClientID" });

            Assert.Equal(2, colErrors.Count());
            Assert.Equal("Invalid ClientID", colErrors.Item(1).ErrorMessage);
            Assert.True(colErrors.MoveNext());
            Assert.Equal("378", ((WELVANIXExtensions.VancoError)colErrors.Current).ErrorCode);
            Assert.True(colErrors.MoveNext());
            Assert.False(colErrors.MoveNext());
            colErrors.Reset();
            Assert.True(colErrors.MoveNext());
            // After Reset, Current is the very object at Item(0).
            Assert.Same(colErrors.Item(0), colErrors.Current);
            Assert.Same(colErrors.Item(1), colErrors.GetEnumerator()[1]);
            // Clear leaves the collection usable with a count of zero.
            colErrors.Clear();
            Assert.Equal(0, colErrors.Count());
        }
    }
}
