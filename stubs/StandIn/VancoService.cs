// Stand-in for Vanco's XML web service (Login and EFTTransactionFundHistory), not the real one.
// Users, clients and their transactions come from data/vanco.xml; session IDs live in memory.
using System.Collections.Concurrent;
using System.Globalization;
using System.Xml.Linq;

namespace BririMex.StandIn
{
    public class VancoService
    {
        private readonly XElement mobjData;
        private readonly ConcurrentDictionary<string, bool> mcolSessions = new ConcurrentDictionary<string, bool>();

        public VancoService(string strDataFile)
        {
            mobjData = XElement.Load(strDataFile);
        }

        /// <summary>
        /// Answers one VancoWS request: its Auth echoed, then a Response or Response/Errors.
        /// </summary>
        public string Answer(string strRequest)
        {
            XElement objRequest = XElement.Parse(strRequest);
            XElement objAuth = objRequest.Element("Auth");
            XElement objVars = objRequest.Element("Request").Element("RequestVars");
            XElement objResponse;
            switch ((string)objAuth.Element("RequestType"))
            {
                case "Login":
                    bool bKnown = mobjData.Elements("User").Any(objUser =>
                        (string)objUser.Attribute("UserID") == (string)objVars.Element("UserID") &&
                        (string)objUser.Attribute("Password") == (string)objVars.Element("Password"));
                    if (!bKnown)
                    {
                        objResponse = Error("378", "Invalid Login");
                        break;
                    }
                    string strSessionID = Guid.NewGuid().ToString("N");
                    mcolSessions[strSessionID] = true;
                    objResponse = new XElement("Response", new XElement("SessionID", strSessionID));
                    break;
                case "EFTTransactionFundHistory":
                    XElement objClient = mobjData.Elements("Client").FirstOrDefault(objThis =>
                        (string)objThis.Attribute("ClientID") == (string)objVars.Element("ClientID"));
                    if (!mcolSessions.ContainsKey((string)objAuth.Element("SessionID") ?? ""))
                    {
                        objResponse = Error("381", "Invalid SessionID");
                        break;
                    }
                    if (objClient == null)
                    {
                        objResponse = Error("381", "Invalid ClientID");
                        break;
                    }
                    DateTime dtFrom = ParseDate((string)objVars.Element("FromDate"));
                    DateTime dtTo = ParseDate((string)objVars.Element("ToDate"));
                    objResponse = new XElement("Response", new XElement("Transactions",
                        objClient.Elements("Transaction").Where(objTrans =>
                            ParseDate((string)objTrans.Element("ProcessDate")) >= dtFrom &&
                            ParseDate((string)objTrans.Element("ProcessDate")) <= dtTo)));
                    break;
                default:
                    objResponse = Error("", "Unknown RequestType");
                    break;
            }
            return (new XElement("VancoWS", objAuth, objResponse).ToString(SaveOptions.DisableFormatting));
        }

        private static XElement Error(string strCode, string strDescription)
        {
            return (new XElement("Response", new XElement("Errors", new XElement("Error",
                new XElement("ErrorCode", strCode), new XElement("ErrorDescription", strDescription)))));
        }

        private static DateTime ParseDate(string strDate)
        {
            return (DateTime.Parse(strDate, CultureInfo.InvariantCulture).Date);
        }
    }
}
