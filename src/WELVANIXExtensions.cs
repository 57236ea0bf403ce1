using System;
using System.Text;
using System.Runtime.InteropServices;
using System.EnterpriseServices;
using System.Net;
using System.IO;
using System.Security;
using System.Xml;

namespace BririMex
{
    /// <summary>
    /// WELVANIX Extensions
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class WELVANIXExtensions : ServicedComponent, ICTSExtensions
    {
        //This is the name of the data folder within the all users profile folder.
        private const string mucSS_Folder = @"RENVATRA Shepherds Staff 8";
        private const string mucProductYear = "2016";
        private const string mucProductMonth = "10";
        private const string mucProductDay = "13";

        /// <summary>
        /// All three Web_ methods send to this address.
        /// </summary>
        private const string mucWebSite = "https://auth.example/staffauth.asmx";

        //Call the 4CB dll to create the IMB package name/data
        [DllImport("usps4cb.dll", EntryPoint = "USPS4CB")]
        public static extern int USPS4CB([MarshalAs(UnmanagedType.LPStr)] string TrackString, [MarshalAs(UnmanagedType.LPStr)] string RouteString, [MarshalAs(UnmanagedType.LPStr)]StringBuilder buf);

        /// <summary>
        /// Returns the DLL version of WELVANIX Extensions to calling routines.
        /// Intended to report version differences between DLLs in the event multiple copies of different versions get installed on a user's system.
        /// </summary>
        /// <returns>String in the form of xx.xx.xx.xx</returns>
        public string GetDLLVersion()
        {
            return (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        public string GetProductVersion()
        {
            // Concatenates the three constants as YYYYMMDD: "2016" + "10" + "13" = "20161013", the
            // same form Web_GetLatestVersion returns. Month and day must stay two digits to keep
            // the result at 8.
            return (mucProductYear + mucProductMonth + mucProductDay);
        }

        //Call the 4CB dll to create the IMB package name/data
        public string EncodeZipToIMB_USPS4CB(string strTracking, string strRouting)
        {
            StringBuilder OutputBuffer;
            try
            {
                // The native call writes its output into this buffer, so the result must fit
                // within its 65-character capacity.
                OutputBuffer = new StringBuilder(65);
                USPS4CB(strTracking, strRouting, OutputBuffer);
                return (OutputBuffer.ToString());
            }
            catch
            {
                // Rethrows unchanged, keeping the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Returns the response body on success, or the trace position and message on failure, e.g.
        /// "130 : ...". A null or blank token returns "MISSING CREDENTIALS" without sending
        /// anything or touching strReturnCode.
        /// </summary>
        public string UniteGetPeople(string strUniteURL, string strUniteToken, int intPersonID, ref string strReturnCode)
        {
            int intPos = 100;
            try
            {
                strUniteToken = (strUniteToken ?? "").Trim();
                if (strUniteToken == "")
                {
                    return ("MISSING CREDENTIALS");
                }
                HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(strUniteURL);

                // Sent as "Token token=" followed by the trimmed token.
                objRequest.Headers["Authorization"] = "Token token=" + strUniteToken;

                //Get the response from Unite for the GET call, which should be a person record.
                // The using closes the response, and with it the connection, also when reading fails.
                using (HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse())
                {
                    // GetResponse throws for 4xx and 5xx statuses, so strReturnCode is set here only
                    // on success, e.g. "OK".
                    strReturnCode = objResponse.StatusCode.ToString();
                    StreamReader objReader = new StreamReader(objResponse.GetResponseStream());
                    intPos = 130;
                    // ReadLine strips line breaks, so the body is returned with them removed;
                    // whitespace between JSON tokens carries no meaning.
                    string strLine = objReader.ReadLine();
                    string strResponseData = "";
                    while (strLine != null)
                    {
                        strResponseData += strLine;
                        strLine = objReader.ReadLine();
                    }
                    objReader.Close();
                    objResponse.Close();
                    return (strResponseData);
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, "UniteGetPeople: " + intPos.ToString());
                return (intPos.ToString() + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the given JSON data to the specified URL with a PUT request.
        /// </summary>
        /// <param name="strData">JSON data to send.</param>
        /// <returns>Returns the status code of the response, or the error response as a string.</returns>
        public string UnitePutPeople(string strUniteURL, string strUniteToken, string strData, ref string strReturnCode)
        {
            int intPos = 100;

            // The request is created outside the try, so an invalid or null URL throws to the
            // caller instead of returning a message.
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(strUniteURL);
            try
            {
                strUniteToken = (strUniteToken ?? "").Trim();
                if (strUniteToken == "")
                {
                    return ("MISSING CREDENTIALS");
                }
                intPos = 105;
                objRequest.Headers["Authorization"] = "Token token=" + strUniteToken;

                objRequest.Method = "PUT";
                objRequest.ContentType = "application/json; charset=utf-8";
                // ContentLength counts the UTF-8 bytes that the writer below emits (no byte order
                // mark). It has to be set before GetRequestStream is called.
                objRequest.ContentLength = Encoding.UTF8.GetByteCount(strData);
                //Get a stream for writing the request data    
                intPos = 110;
                using (StreamWriter writer = new StreamWriter(objRequest.GetRequestStream(), new UTF8Encoding(false)))
                {
                    writer.Write(strData);
                }
                intPos = 115;
                using (HttpWebResponse response = (HttpWebResponse)objRequest.GetResponse())
                {
                    strReturnCode = response.StatusCode.ToString();
                }
                
                // A successful call returns e.g. "OK (Trace=115)".
                return (strReturnCode + " (Trace=" + intPos.ToString() + ")");
            }
            // Without a server response (no connection, timeout) the next catch returns the message.
            catch (WebException we) when (we.Response != null)
            {
                // When the server answered with an error status, its status name and body are
                // combined, e.g. "BadRequest -- {...}", and returned both as the result and in
                // strReturnCode.
                using (HttpWebResponse objErrorResponse = (HttpWebResponse)we.Response)
                {
                    strReturnCode = objErrorResponse.StatusCode.ToString();
                    using (var data = objErrorResponse.GetResponseStream())
                    {
                        string text = new StreamReader(data).ReadToEnd();
                        strReturnCode = strReturnCode + " -- " + text;
                    }
                }
                return (strReturnCode);
            }
            catch (Exception ex)
            {
                ProcessError(ex, "UnitePutPeople");
                return ("An error occurred after line " + intPos.ToString() + ": " + ex.Message + ", " + ex.Data.Count.ToString());
            }
        }

        /// <summary>
        /// Generates a new globally unique ID for tracking purposes.
        /// </summary>
        /// <returns>String containing the GUID as 32 hexadecimal digits without dashes</returns>
        public string CreateNewGuid()
        {
            // "N" gives 32 hex digits with no dashes, unlike the "D" IDs sent to Vanco.
            return (System.Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Returns machine's name
        /// </summary>
        /// <returns>String containing the machine name</returns>
        public string GetMachineName()
        {
            return (Environment.MachineName);
        }

        /// <summary>
        /// Returns Windows user name
        /// </summary>
        /// <returns>String containing user name.  Best used as a possible search value for the user's name/info, and NOT as guaranteed unique key or to identify products in licensing or other functions.</returns>
        public string GetUserName()
        {
            return (Environment.UserName);
        }

        /// <summary>
        /// Requests the latest version string for the giving product type and release from the product web service.
        /// </summary>
        /// <param name="strType">Application type of the product.  Example: Staff, Web, Admin, Register, Event</param>
        /// <param name="strRelease">Release number of the application.  Example: 1, 2, 3</param>
        /// <returns>String containing the latest version value in the form of YYYYMMDD.</returns>
        public string Web_GetLatestVersion(string strType, string strRelease)
        {
            try
            {
                string strUserName, strUserPwd, strSoapData, strReturn;
                strUserName = "service.account@auth.example";
                strUserPwd = "<password>";

                strSoapData = "";
                strReturn = "";

                strSoapData = "<AspDotNetStorefrontImport Verbose=\"false\">";
                strSoapData = strSoapData + "<GetLatestVersion ProductType=\"" + SecurityElement.Escape(strType) + "\" ProductRelease=\"" + SecurityElement.Escape(strRelease) + "\"/>";
                strSoapData = strSoapData + "</AspDotNetStorefrontImport>";

                //instantiate the web service
                CPHSSAuth.AspDotNetStorefrontImportWebService objWeb = new CPHSSAuth.AspDotNetStorefrontImportWebService();

                //set its URL to the location you specified in the wsdl.exe command
                objWeb.Url = mucWebSite;

                strReturn = objWeb.DoItUsernamePwd(strUserName, strUserPwd, strSoapData);

                System.Xml.XmlDocument objXMLResponse = new XmlDocument();
                // Assigning InnerXml throws on a reply that is not XML; the catch then returns the
                // exception message in place of a version.
                objXMLResponse.InnerXml = strReturn;
                //It's possible nothing is returned if there is an error condition.
                strReturn = objXMLResponse.InnerText.Substring(0, 8);
                return (strReturn);
            }
            catch (Exception ex)
            {
                return (ex.Message);
            }
        }

        //Requests the System Number, which is the first 3 positions of the full version string.
        public string Web_GetLatestRelease(string strType)
        {
            try
            {
                string strUserName, strUserPwd, strSoapData, strReturn;
                strUserName = "service.account@auth.example";
                strUserPwd = "<password>";

                strSoapData = "";
                strReturn = "";

                strSoapData = "<AspDotNetStorefrontImport Verbose=\"false\">";
                strSoapData = strSoapData + "<GetLatestRelease ProductType=\"" + SecurityElement.Escape(strType) + "\"/>";
                strSoapData = strSoapData + "</AspDotNetStorefrontImport>";

                //instantiate the web service
                CPHSSAuth.AspDotNetStorefrontImportWebService objWeb = new CPHSSAuth.AspDotNetStorefrontImportWebService();

                //set its URL to the location you specified in the wsdl.exe command
                objWeb.Url = mucWebSite;

                strReturn = objWeb.DoItUsernamePwd(strUserName, strUserPwd, strSoapData);

                System.Xml.XmlDocument objXMLResponse = new XmlDocument();
                objXMLResponse.InnerXml = strReturn;
                // The length test is on the raw reply: a reply of 3 characters or fewer is
                // returned unchanged, otherwise the first 3 characters of its text.
                if (strReturn.Length > 3)
                {
                    strReturn = objXMLResponse.InnerText.Substring(0, 3);
                }
                return (strReturn);
            }
            catch (Exception ex)
            {
                return (ex.Message);
            }
        }


        public string Web_ReportError(string strDLLVersion, string strErrorNumber, string strErrorText, int intErrorLine, string strRoutineName, string strErrModule, string strModuleVersion,
                                      string strSupportID, int intProductEdition, string strUserID, string strMachineName, string strChurchName, string strChurchCity, string strChurchState, string strChurchPhone, string strChurchEmail)
        {
            try
            {
                string strUserName, strUserPwd, strSoapData, strReturn;
                strUserName = "service.account@auth.example";
                strUserPwd = "<password>";

                strSoapData = "";
                strReturn = "";

                strSoapData = "<AspDotNetStorefrontImport Verbose=\"false\">";
                strSoapData = strSoapData + "<LogError>";
                strSoapData = strSoapData + "<CurrentVersion>" + SecurityElement.Escape(strDLLVersion) + "</CurrentVersion>";
                // Local date, e.g. "10/13/2016"; in a custom format "/" is the current culture's
                // date separator.
                strSoapData = strSoapData + "<ErrorDate>" + System.DateTime.Now.ToString("MM/dd/yyyy") + "</ErrorDate>";
                strSoapData = strSoapData + "<ErrorNumber>" + SecurityElement.Escape(strErrorNumber) + "</ErrorNumber>";
                strSoapData = strSoapData + "<ErrorText>" + SecurityElement.Escape(strErrorText) + "</ErrorText>";
                // Integer fields need no escaping; string fields are escaped so markup characters
                // stay text and null becomes an empty element.
                strSoapData = strSoapData + "<ErrorLine>" + Convert.ToString(intErrorLine) + "</ErrorLine>";
                strSoapData = strSoapData + "<RoutineName>" + SecurityElement.Escape(strRoutineName) + "</RoutineName>";
                strSoapData = strSoapData + "<ErrorModule>" + SecurityElement.Escape(strErrModule) + "</ErrorModule>";
                strSoapData = strSoapData + "<ModuleVersion>" + SecurityElement.Escape(strModuleVersion) + "</ModuleVersion>";
                strSoapData = strSoapData + "<SupportID>" + SecurityElement.Escape(strSupportID) + "</SupportID>";
                strSoapData = strSoapData + "<ProductEdition>" + Convert.ToString(intProductEdition) + "</ProductEdition>";
                strSoapData = strSoapData + "<UserID>" + SecurityElement.Escape(strUserID) + "</UserID>";
                strSoapData = strSoapData + "<MachineName>" + SecurityElement.Escape(strMachineName) + "</MachineName>";
                strSoapData = strSoapData + "<ChurchName>" + SecurityElement.Escape(strChurchName) + "</ChurchName>";
                strSoapData = strSoapData + "<ChurchCity>" + SecurityElement.Escape(strChurchCity) + "</ChurchCity>";
                strSoapData = strSoapData + "<ChurchState>" + SecurityElement.Escape(strChurchState) + "</ChurchState>";
                strSoapData = strSoapData + "<ChurchPhone>" + SecurityElement.Escape(strChurchPhone) + "</ChurchPhone>";
                strSoapData = strSoapData + "<ChurchEmail>" + SecurityElement.Escape(strChurchEmail) + "</ChurchEmail>";
                strSoapData = strSoapData + "</LogError>";
                strSoapData = strSoapData + "</AspDotNetStorefrontImport>";

                //instantiate the web service
                CPHSSAuth.AspDotNetStorefrontImportWebService objWeb = new CPHSSAuth.AspDotNetStorefrontImportWebService();

                //set its URL to the location you specified in the wsdl.exe command
                objWeb.Url = mucWebSite;

                strReturn = objWeb.DoItUsernamePwd(strUserName, strUserPwd, strSoapData);

                System.Xml.XmlDocument objXMLResponse = new XmlDocument();
                // Parsed only so that a reply that is not well-formed XML throws and its message
                // is returned; a valid reply is returned as raw XML.
                objXMLResponse.InnerXml = strReturn;

                return (strReturn);
            }
            catch (Exception ex)
            {
                return (ex.Message);
            }
        }



        /// <summary>
        /// Only a 10-character string is split 3-3-4, e.g. "5551234567" gives "555-123-4567". Any
        /// other length, including an already formatted number, is returned unchanged, and
        /// characters are not checked to be digits. A null input throws inside and is returned as
        /// null.
        /// </summary>
        public string FormatPhoneNumber(string strText)
        {
            int intNumChars;
            try
            {
                intNumChars = strText.Length;
                if (intNumChars == 10)
                {
                    return (strText.Substring(0, 3) + "-" + strText.Substring(3, 3) + "-" + strText.Substring(6, 4));
                }
                else
                {
                    return (strText);
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, "FormatPhoneNumber");
                return (strText);
            }
        }

        /// <summary>
        /// Builds "Error: &lt;message&gt;, Routine: &lt;name&gt;".
        /// </summary>
        private static string ProcessError(Exception ex, string strRoutine)
        {
            return ("Error: " + ex.Message + ", Routine: " + strRoutine);
        }

        /// <summary>
        /// Returns the global user public data folder as a directory path with trailing slash.
        /// </summary>
        /// <returns>String containing directory path</returns>
        public string GetFolderPublic()
        {
            // ExpandEnvironmentVariables leaves an undefined variable as literal text, so a
            // missing %PUBLIC% yields "%PUBLIC%\".
            return (Environment.ExpandEnvironmentVariables(@"%PUBLIC%") + "\\");
        }
        /// <summary>
        /// Returns the current user's application data folder as a directory path with trailing slash.
        /// </summary>
        /// <returns>String containing directory path</returns>
        public string GetFolderAppData()
        {
            return (Environment.ExpandEnvironmentVariables(@"%APPDATA%") + "\\");
        }
        /// <summary>
        /// Returns the all users data folder as a directory path with trailing slash.
        /// </summary>
        /// <returns>String containing directory path</returns>
        public string GetFolderAllUsers()
        {
            return (Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%") + "\\");
        }

        public string GetShepherdsStaffAppDataFolder()
        {
            // With %ALLUSERSPROFILE% set to C:\ProgramData this gives "C:\ProgramData\RENVATRA
            // Shepherds Staff 8\"; the INI path below is built the same way.
            return (Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%") + "\\" + mucSS_Folder + "\\");
        }

        public string GetShepherdsStaffINIPathAndName()
        {
            return (Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%") + "\\" + mucSS_Folder + "\\STAFF8.INI");
        }

        public string GetShepherdsStaffKeyName_DatabasePath()
        {
            // The "=" is part of the returned key name.
            return ("DatabasePath=");
        }

        public string GetShepherdsStaffKeyName_DatabaseName()
        {
            return ("DatabaseName=");
        }

        /// <summary>
        /// Returns null when the file can't be opened; otherwise the caller owns the reader and
        /// must close it.
        /// </summary>
        public static StreamReader OpenINIFileForRead(string strINIPathAndName)
        {
            try
            {
                StreamReader objINIReader = new StreamReader(strINIPathAndName);
                return (objINIReader);
            }
            catch (Exception ex)
            {
                //If the file can't be opened, silently fail and return nothing.
                ProcessError(ex, "OpenINIFileForRead");
                return null;
            }
        }

        /// <summary>
        /// Returns the session ID, or a string starting with "ERROR: " on any failure, with the
        /// message also in strErrorMsg.
        /// </summary>
        public string VancoGetSessionID(string strUserID, string strPassword, out string strErrorMsg, bool bIsTest)
        {
            string strReqXML;
            bool bSuccess;
            string strFullResponse, strSessionID, strRequestDTN, strRequestID;
            Guid objGUID;
            XmlDocument objResponse;
            XmlNode objNode;

            try
            {
                strReqXML = "";
                bSuccess = false;
                strFullResponse = "";
                // Local time on a 24-hour clock, e.g. "2016-10-13 14:05:09".
                strRequestDTN = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                strRequestID = "";

                objGUID = System.Guid.NewGuid();
                // Each request gets a new ID; "D" gives 36 characters, 32 hex digits grouped by
                // dashes.
                strRequestID = objGUID.ToString("D");    //"D" means there will be dashes.

                strReqXML = "<VancoWS>";
                strReqXML += "<Auth>";
                strReqXML += "<RequestType>Login</RequestType>";
                strReqXML += "<RequestID>" + strRequestID + "</RequestID>";
                strReqXML += "<RequestTime>" + strRequestDTN + "</RequestTime>";
                strReqXML += "<Version>2</Version>";
                strReqXML += "</Auth>";
                strReqXML += "<Request>";
                strReqXML += "<RequestVars>";
                // Values are escaped so characters like '<' or '&' in the user ID or password keep
                // the XML well-formed; a null value yields an empty element.
                strReqXML += "<UserID>" + SecurityElement.Escape(strUserID) + "</UserID>";
                strReqXML += "<Password>" + SecurityElement.Escape(strPassword) + "</Password>";
                strReqXML += "</RequestVars></Request></VancoWS>";

                bSuccess = VancoSendRequest(strReqXML, out strFullResponse, out strErrorMsg, bIsTest);

                strSessionID = "";

                if (bSuccess)
                {
                    objResponse = new XmlDocument();
                    objResponse.LoadXml(strFullResponse);
                    // A successful reply without a SessionID element leaves objNode null; the
                    // resulting exception is caught and returned as "ERROR: " plus its message.
                    objNode = objResponse.SelectSingleNode("//SessionID");
                    strSessionID = objNode.InnerText;

                    return (strSessionID);
                }
                else
                {
                    return ("ERROR: " + strErrorMsg);
                }
            }
            catch (Exception e)
            {
                strErrorMsg = e.Message;
                return ("ERROR: " + e.Message);
            }
        }

        /// <summary>
        /// Returns the raw reply XML on success, the input VancoLoadOfferingsFromXML expects, or
        /// "ERROR: " plus the message. strSessionID is the value VancoGetSessionID returns.
        /// </summary>
        public string VancoGetFundHistory(string strClientID, string strSessionID, string strFromDate, string strToDate, out string strErrorMsg, bool bIsTest)
        {
            string strReqXML;
            bool bSuccess;
            string strResponse, strRequestDTN, strRequestID;
            Guid objGUID;

            try
            {
                strReqXML = "";
                bSuccess = false;
                strResponse = "";
                strRequestDTN = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                strRequestID = "";

                objGUID = System.Guid.NewGuid();
                strRequestID = objGUID.ToString("D");    //"D" means there will be dashes.

                strReqXML = "<VancoWS>";
                strReqXML += "<Auth>";
                strReqXML += "<RequestType>EFTTransactionFundHistory</RequestType>";
                strReqXML += "<RequestID>" + strRequestID + "</RequestID>";
                strReqXML += "<RequestTime>" + strRequestDTN + "</RequestTime>";
                strReqXML += "<SessionID>" + SecurityElement.Escape(strSessionID) + "</SessionID>";
                strReqXML += "<Version>2</Version>";
                strReqXML += "</Auth>";
                strReqXML += "<Request>";
                strReqXML += "<RequestVars>";
                strReqXML += "<ClientID>" + SecurityElement.Escape(strClientID) + "</ClientID>";
                strReqXML += "<FromDate>" + SecurityElement.Escape(strFromDate) + "</FromDate>";
                strReqXML += "<ToDate>" + SecurityElement.Escape(strToDate) + "</ToDate>";
                strReqXML += "</RequestVars></Request></VancoWS>";

                bSuccess = VancoSendRequest(strReqXML, out strResponse, out strErrorMsg, bIsTest);

                if (bSuccess)
                {
                    return (strResponse);
                }
                else
                {
                    return ("ERROR: " + strErrorMsg);
                }
            }
            catch (Exception e)
            {
                strErrorMsg = e.Message;
                return ("ERROR: " + e.Message);
            }
        }

        /// <summary>
        /// Both out parameters are assigned on every path: strFullResponse holds the raw reply, or
        /// the error text when the call or parse threw.
        /// </summary>
        private bool VancoSendRequest(string strXml, out string strFullResponse, out string strErrorMsg, bool bIsTest)
        {
            string strRequestURL;
            WebClient objWC;
            byte[] bytXML, bytFullResponse;
            bool bSuccess;
            XmlDocument objResponse;
            XmlNodeList colErrors;
            string strVancoErrorCode;

            try
            {
                // bIsTest selects the test endpoint instead of the production one. Both URLs end
                // in "?xml=" and the XML itself goes in the POST body.
                if (bIsTest)
                {
                    strRequestURL = "https://www.vancodev.com/cgi-bin/wstest2.vps?xml=";
                }
                else
                {
                    strRequestURL = "https://myvanco.vancopayments.com/cgi-bin/ws2.vps?xml=";
                }

                objWC = new System.Net.WebClient();
                objWC.Encoding = Encoding.ASCII;
                // Request and reply are converted with ASCII, so any non-ASCII character on either
                // side becomes '?'.
                bytXML = System.Text.Encoding.ASCII.GetBytes(strXml);
                bytFullResponse = objWC.UploadData(strRequestURL, "POST", bytXML);
                //Convert the response into a string.
                strFullResponse = System.Text.Encoding.ASCII.GetString(bytFullResponse);
                bSuccess = true;
                strErrorMsg = "";
                objResponse = new XmlDocument();
                // The reply must be well-formed XML; otherwise LoadXml throws and the catch
                // returns false with strFullResponse set to "VancoSendRequest Error -- " plus the
                // message.
                objResponse.LoadXml(strFullResponse);

                strVancoErrorCode = "";
                // Any Errors element marks the call as failed, even one with no Error children, in
                // which case strErrorMsg stays "".
                if (objResponse.SelectSingleNode("VancoWS/Response/Errors") != null)
                {
                    bSuccess = false;
                    colErrors = objResponse.SelectNodes(@"/VancoWS/Response/Errors/Error");
                    if (colErrors.Count > 0)
                    {
                        foreach (XmlNode ThisError in colErrors)
                        {
                            if (ThisError.SelectSingleNode("ErrorCode") != null)
                            {
                                strVancoErrorCode = ThisError["ErrorCode"].InnerText;
                            }
                            if (ThisError.SelectSingleNode("ErrorDescription") != null)
                            {
                                //Check for Vanco  codes here
                                if (strVancoErrorCode == "381")
                                {
                                    strErrorMsg = "You've entered an invalid client ID. (Error 381)\n";
                                }
                                else if (strVancoErrorCode == "378")
                                {
                                    strErrorMsg = strErrorMsg + "Your password or user ID are incorrect.  (Error 378)\n";
                                }
                                else
                                {
                                    strErrorMsg = strErrorMsg + "Error " + ThisError["ErrorCode"].InnerText;
                                    strErrorMsg = strErrorMsg + ": " + ThisError["ErrorDescription"].InnerText + "\n";
                                }
                            }
                        }
                    }
                }
                // True only when the call completed, the reply parsed and it held no Errors
                // element.
                return (bSuccess);
            }
            catch (Exception e)
            {
                strErrorMsg = e.Message;
                strFullResponse = "VancoSendRequest Error -- " + strErrorMsg;
                return (false);
            }

        }

        public VancoOfferingCollection VancoLoadOfferingsFromXML(string strXML, out string strErrorMsg)
        {
            // intPos records the last step reached, so a message such as "Trace 135: ..." points
            // to the fund fields of the record that failed.
            int intPos = 100;
            try
            {
                VancoOfferingCollection colOfferings;
                XmlDocument objResponse;
                XmlNodeList colResponseNodes;
                string strTransRef, strCustomerID, strCustomerRef, strCCAuthDesc, strPaymentMethodRef;
                string strDepositDate, strProcessDate, strSettlementDate, strCCStatus, strCredit;
                string strReturnCode;
                XmlNodeList colFunds;
                VancoOffering objOffering;

                colOfferings = new VancoOfferingCollection();
                objResponse = new XmlDocument();
                objResponse.LoadXml(strXML);

                //Get offerings
                intPos = 101;
                // A reply with no transactions skips the loop and returns an empty collection, not
                // null. Null is returned only when parsing or a required element fails.
                if (objResponse.SelectSingleNode("/VancoWS/Response/Transactions/Transaction") != null)
                {
                    colResponseNodes = objResponse.SelectNodes("//Transactions/Transaction");
                    strTransRef = "";
                    strCustomerID = "";
                    strCustomerRef = "";
                    strCCAuthDesc = "";
                    strCCStatus = "";
                    strCredit = "";
                    strReturnCode = "";
                    strPaymentMethodRef = "";
                    strDepositDate = "";
                    strProcessDate = "";
                    strSettlementDate = "";
                    foreach (XmlNode ThisNode in colResponseNodes)
                    {
                        intPos = 105;
                        // TransactionRef, CustomerID, CustomerRef, Credit, PaymentMethodRef and
                        // the three dates are required. A missing element makes the indexer return
                        // null and throw, which ends the whole load with a null result and the
                        // last trace number in the message.
                        strTransRef = ThisNode["TransactionRef"].InnerText;
                        strCustomerID = ThisNode["CustomerID"].InnerText;
                        strCustomerRef = ThisNode["CustomerRef"].InnerText;
                        intPos = 110;
                        // Optional elements such as CCAuthDesc, CCStatus and ReturnCode are tested
                        // before being read and become "" when absent, so they never fail the
                        // load.
                        if (ThisNode.SelectSingleNode("CCAuthDesc") != null)
                        {
                            strCCAuthDesc = ThisNode["CCAuthDesc"].InnerText;
                        }
                        else
                        {
                            strCCAuthDesc = "";
                        }
                        intPos = 111;
                        if (ThisNode.SelectSingleNode("CCStatus") == null)
                        {
                            strCCStatus = "";
                        }
                        else
                        {
                            strCCStatus = ThisNode["CCStatus"].InnerText;
                        }
                        strCredit = ThisNode["Credit"].InnerText;
                        intPos = 115;
                        if (ThisNode.SelectSingleNode("ReturnCode") == null)
                        {
                            strReturnCode = "";
                        }
                        else
                        {
                            strReturnCode = ThisNode["ReturnCode"].InnerText;
                        }
                        intPos = 120;
                        strPaymentMethodRef = ThisNode["PaymentMethodRef"].InnerText;
                        strDepositDate = ThisNode["DepositDate"].InnerText;
                        strProcessDate = ThisNode["ProcessDate"].InnerText;
                        strSettlementDate = ThisNode["SettlementDate"].InnerText;
                        // One offering is created per Fund element, with the transaction's fields
                        // copied into each. A transaction with two funds yields two offerings
                        // sharing TransactionRef, and one with no Fund element yields none.
                        // "Funds//Fund" matches Fund elements at any depth under Funds.
                        colFunds = ThisNode.SelectNodes("Funds//Fund");
                        foreach (XmlNode ThisFund in colFunds)
                        {
                            intPos = 130;
                            objOffering = new VancoOffering();
                            objOffering.TransactionRef = strTransRef;
                            objOffering.CustomerID = strCustomerID;
                            objOffering.CustomerRef = strCustomerRef;
                            objOffering.CCAuthDesc = strCCAuthDesc;
                            objOffering.CCStatus = strCCStatus;
                            objOffering.Credit = strCredit;
                            objOffering.ReturnCode = strReturnCode;
                            objOffering.PaymentMethodRef = strPaymentMethodRef;
                            objOffering.DepositDate = strDepositDate;
                            objOffering.ProcessDate = strProcessDate;
                            objOffering.SettlementDate = strSettlementDate;
                            intPos = 135;
                            // FundID, FundName and FundAmount are required in every Fund;
                            // FundTransactionFee and FundNote become "" when absent.
                            objOffering.FundID = ThisFund["FundID"].InnerText;
                            objOffering.FundName = ThisFund["FundName"].InnerText;
                            objOffering.FundAmount = ThisFund["FundAmount"].InnerText;
                            intPos = 139;
                            if (ThisFund.SelectSingleNode("FundTransactionFee") == null)
                            {
                                objOffering.FundTransactionFee = "";
                            }
                            else
                            {
                                objOffering.FundTransactionFee = ThisFund["FundTransactionFee"].InnerText;
                            }
                            intPos = 140;
                            if (ThisFund.SelectSingleNode("FundNote") == null)
                            {
                                objOffering.FundNote = "";
                            }
                            else
                            {
                                objOffering.FundNote = ThisFund["FundNote"].InnerText;
                            }
                            colOfferings.Add(objOffering);
                        }
                    }
                }
                strErrorMsg = "";
                return (colOfferings);
            }
            catch (Exception e)
            {
                // Callers tell failure apart by the null collection; strErrorMsg is "" on success.
                strErrorMsg = "Trace " + intPos.ToString() + ": " + e.Message;
                return null;
            }
        }

        /// <summary>
        /// One fund line of a transaction. Every property defaults to "" and holds the service's
        /// text unconverted, so amounts and dates stay strings.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class VancoOffering : IVancoOffering
        {
            private string mstrTransactionRef = "";
            private string mstrCustomerID = "";
            private string mstrCustomerRef = "";
            private string mstrCCAuthDesc = "";
            private string mstrCCStatus = "";
            private string mstrCredit = "";
            private string mstrReturnCode = "";
            private string mstrPaymentMethodRef = "";
            private string mstrAccountType = "";
            private string mstrDepositDate = "";
            private string mstrProcessDate = "";
            private string mstrSettlementDate = "";
            private string mstrFundID = "";
            private string mstrFundName = "";
            private string mstrFundAmount = "";
            private string mstrFundNote = "";
            private string mstrFundTransactionFee = "";

            public string TransactionRef
            {
                get
                {
                    return (mstrTransactionRef);
                }
                set
                {
                    mstrTransactionRef = value;
                }
            }
            public string CustomerID
            {
                get
                {
                    return (mstrCustomerID);
                }
                set
                {
                    mstrCustomerID = value;
                }
            }
            public string CustomerRef
            {
                get
                {
                    return (mstrCustomerRef);
                }
                set
                {
                    mstrCustomerRef = value;
                }
            }
            public string CCAuthDesc
            {
                get
                {
                    return (mstrCCAuthDesc);
                }
                set
                {
                    mstrCCAuthDesc = value;
                }
            }
            public string CCStatus
            {
                get
                {
                    return (mstrCCStatus);
                }
                set
                {
                    mstrCCStatus = value;
                }
            }
            public string Credit
            {
                get
                {
                    return (mstrCredit);
                }
                set
                {
                    mstrCredit = value;
                }
            }
            public string PaymentMethodRef
            {
                get
                {
                    return (mstrPaymentMethodRef);
                }
                set
                {
                    mstrPaymentMethodRef = value;
                }
            }
            public string ReturnCode
            {
                get
                {
                    return (mstrReturnCode);
                }
                set
                {
                    mstrReturnCode = value;
                }
            }
            public string AccountType
            {
                get
                {
                    return (mstrAccountType);
                }
                set
                {
                    mstrAccountType = value;
                }
            }
            public string DepositDate
            {
                get
                {
                    return (mstrDepositDate);
                }
                set
                {
                    mstrDepositDate = value;
                }
            }
            public string ProcessDate
            {
                get
                {
                    return (mstrProcessDate);
                }
                set
                {
                    mstrProcessDate = value;
                }
            }
            public string SettlementDate
            {
                get
                {
                    return (mstrSettlementDate);
                }
                set
                {
                    mstrSettlementDate = value;
                }
            }
            public string FundID
            {
                get
                {
                    return (mstrFundID);
                }
                set
                {
                    mstrFundID = value;
                }
            }
            public string FundName
            {
                get
                {
                    return (mstrFundName);
                }
                set
                {
                    mstrFundName = value;
                }
            }
            public string FundAmount
            {
                get
                {
                    return (mstrFundAmount);
                }
                set
                {
                    mstrFundAmount = value;
                }
            }
            public string FundNote
            {
                get
                {
                    return (mstrFundNote);
                }
                set
                {
                    mstrFundNote = value;
                }
            }
            public string FundTransactionFee
            {
                get
                {
                    return (mstrFundTransactionFee);
                }
                set
                {
                    mstrFundTransactionFee = value;
                }
            }

        }

        /// <summary>
        /// Holds offerings in insertion order. MoveNext, Current and Reset share one cursor stored
        /// in the collection, starting at -1. It is not reset automatically, so a second pass needs
        /// Reset first, and reading Current before MoveNext or past the end throws.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class VancoOfferingCollection : System.Collections.IEnumerable, System.Collections.IEnumerator, IVancoOfferingCollection
        {
            private System.Collections.ArrayList mcolOfferings = new System.Collections.ArrayList();
            private int mintPosition = -1;

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                // Returns the list's own enumerator, independent of the cursor used by MoveNext
                // and Current.
                return (mcolOfferings.GetEnumerator());
            }

            public void Add(VancoOffering obj)
            {
                mcolOfferings.Add(obj);
            }

            public void Clear()
            {
                mcolOfferings.Clear();
            }

            /// <summary>
            /// A method, not a property; Item takes a 0-based index and throws when it is out of
            /// range.
            /// </summary>
            public int Count()
            {
                return (mcolOfferings.Count);
            }

            public bool MoveNext()
            {
                mintPosition++;
                if (mintPosition < mcolOfferings.Count)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }

            public void Reset()
            {
                mintPosition = -1;
            }

            public object Current
            {
                get
                {
                    return (mcolOfferings[mintPosition]);
                }
            }

            public VancoOffering Item(int intPos)
            {
                return ((VancoOffering)(mcolOfferings[intPos]));
            }

            /// <summary>
            /// DispId -4 marks this member as the COM enumerator used by For Each.
            /// </summary>
            [DispId(-4)]
            public System.Collections.ArrayList GetEnumerator()
            {
                return (mcolOfferings);
            }


        }

        /// <summary>
        /// Error code and message pair, both defaulting to "".
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class VancoError : IVancoError
        {
            private string mstrErrCode = "";
            private string mstrErrMsg = "";

            public string ErrorCode
            {
                get
                {
                    return (mstrErrCode);
                }
                set
                {
                    mstrErrCode = value;
                }
            }
            public string ErrorMessage
            {
                get
                {
                    return (mstrErrMsg);
                }
                set
                {
                    mstrErrMsg = value;
                }
            }
        }

        /// <summary>
        /// Same cursor rules as VancoOfferingCollection: one shared position starting at -1, reset
        /// only by Reset.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        public class VancoErrorCollection : System.Collections.IEnumerable, System.Collections.IEnumerator, IVancoErrorCollection
        {
            private System.Collections.ArrayList mcolErrors = new System.Collections.ArrayList();
            private int mintPosition = -1;

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return (mcolErrors.GetEnumerator());
            }

            public void Add(VancoError obj)
            {
                mcolErrors.Add(obj);
            }

            public void Clear()
            {
                mcolErrors.Clear();
            }

            public int Count()
            {
                return (mcolErrors.Count);
            }

            public bool MoveNext()
            {
                mintPosition++;
                if (mintPosition < mcolErrors.Count)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }

            public void Reset()
            {
                mintPosition = -1;
            }

            public object Current
            {
                get
                {
                    return (mcolErrors[mintPosition]);
                }
            }

            public VancoError Item(int intPos)
            {
                return ((VancoError)(mcolErrors[intPos]));
            }

            [DispId(-4)]
            public System.Collections.ArrayList GetEnumerator()
            {
                return (mcolErrors);
            }


        }
    }
}
