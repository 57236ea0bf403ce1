// Stand-in for the auth SOAP web service (DoItUsernamePwd), not the real one. Versions come from
// data/products.txt; LogError records are appended to the error log file.
using System.Xml.Linq;

namespace BririMex.StandIn
{
    public class AuthService
    {
        private static readonly XNamespace nsSoap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace nsService = "http://tempuri.org/";
        private readonly string mstrProductsFile;
        private readonly string mstrErrorLog;
        private readonly object mobjLogLock = new object();

        public AuthService(string strProductsFile, string strErrorLog)
        {
            mstrProductsFile = strProductsFile;
            mstrErrorLog = strErrorLog;
        }

        /// <summary>
        /// Answers a SOAP 1.1 DoItUsernamePwd call; its XmlInput holds an AspDotNetStorefrontImport
        /// document with one command.
        /// </summary>
        public string Answer(string strEnvelope)
        {
            XElement objCall = XDocument.Parse(strEnvelope).Descendants(nsService + "DoItUsernamePwd").Single();
            XElement objCommand = XElement.Parse((string)objCall.Element(nsService + "XmlInput")).Elements().First();
            XElement objResult = Execute(objCommand);
            XDocument objReply = new XDocument(new XElement(nsSoap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", nsSoap),
                new XElement(nsSoap + "Body", new XElement(nsService + "DoItUsernamePwdResponse",
                    new XElement(nsService + "DoItUsernamePwdResult", objResult.ToString(SaveOptions.DisableFormatting))))));
            return (objReply.Declaration + objReply.ToString(SaveOptions.DisableFormatting));
        }

        private XElement Execute(XElement objCommand)
        {
            string strType = (string)objCommand.Attribute("ProductType");
            // Each line of the data file: ProductType Release Version (YYYYMMDD).
            string[][] colProducts = File.ReadAllLines(mstrProductsFile)
                .Where(strLine => strLine.Trim() != "" && !strLine.StartsWith("#"))
                .Select(strLine => strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Where(colFields => colFields[0].Equals(strType, StringComparison.OrdinalIgnoreCase))
                .OrderBy(colFields => colFields[1], StringComparer.Ordinal).ThenBy(colFields => colFields[2], StringComparer.Ordinal)
                .ToArray();
            switch (objCommand.Name.LocalName)
            {
                case "GetLatestVersion":
                    string strRelease = (string)objCommand.Attribute("ProductRelease");
                    string[] colLatest = colProducts.LastOrDefault(colFields => colFields[1] == strRelease);
                    if (colLatest == null)
                    {
                        return (new XElement("Error", "Unknown ProductType or ProductRelease: " + strType + " " + strRelease));
                    }
                    return (new XElement("LatestVersion", colLatest[2]));
                case "GetLatestRelease":
                    if (colProducts.Length == 0)
                    {
                        return (new XElement("Error", "Unknown ProductType: " + strType));
                    }
                    // The full version string: release, then the date, e.g. "8.0.20161013".
                    return (new XElement("LatestRelease", colProducts[^1][1] + "." + colProducts[^1][2]));
                case "LogError":
                    lock (mobjLogLock)
                    {
                        File.AppendAllText(mstrErrorLog, objCommand.ToString(SaveOptions.DisableFormatting) + "\n");
                    }
                    return (new XElement("LogError", "Logged"));
                default:
                    return (new XElement("Error", "Unknown command: " + objCommand.Name.LocalName));
            }
        }
    }
}
