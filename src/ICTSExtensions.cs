/*
 * Contract for one utility class: GUID, barcode and phone-number helpers, version, folder, machine
 * and user lookups, Unite people get and put calls, Vanco session, fund-history and XML loading
 * calls, and web release, version and error-report calls. Every method returns a string except
 * VancoLoadOfferingsFromXML, which returns an offering collection.
 */
#region "Imports Statements"


#endregion

namespace BririMex
{
    public interface ICTSExtensions
    {
        string CreateNewGuid();
        string EncodeZipToIMB_USPS4CB(string strTracking, string strRouting);
        string FormatPhoneNumber(string strText);
        string GetDLLVersion();
        string GetFolderAllUsers();
        string GetFolderAppData();
        string GetFolderPublic();
        string GetMachineName();
        string GetProductVersion();
        string GetShepherdsStaffAppDataFolder();
        string GetShepherdsStaffINIPathAndName();
        string GetShepherdsStaffKeyName_DatabaseName();
        string GetShepherdsStaffKeyName_DatabasePath();
        string GetUserName();
        /// <summary>
        /// strReturnCode is passed by ref, so an implementation can overwrite the caller's value in
        /// addition to returning a string.
        /// </summary>
        string UniteGetPeople(string strUniteURL, string strUniteToken, int intPersonID, ref string strReturnCode);
        string UnitePutPeople(string strUniteURL, string strUniteToken, string strData, ref string strReturnCode);
        /// <summary>
        /// The Vanco calls that take strErrorMsg declare it as out, so each implementation must
        /// assign it on every return path.
        /// </summary>
        string VancoGetFundHistory(string strClientID, string strSessionID, string strFromDate, string strToDate, out string strErrorMsg, bool bIsTest);
        string VancoGetSessionID(string strUserID, string strPassword, out string strErrorMsg, bool bIsTest);
        WELVANIXExtensions.VancoOfferingCollection VancoLoadOfferingsFromXML(string strXML, out string strErrorMsg);
        string Web_GetLatestRelease(string strType);
        string Web_GetLatestVersion(string strType, string strRelease);
        string Web_ReportError(string strDLLVersion, string strErrorNumber, string strErrorText, int intErrorLine, string strRoutineName, string strErrModule, string strModuleVersion, string strSupportID, int intProductEdition, string strUserID, string strMachineName, string strChurchName, string strChurchCity, string strChurchState, string strChurchPhone, string strChurchEmail);
    }
}
