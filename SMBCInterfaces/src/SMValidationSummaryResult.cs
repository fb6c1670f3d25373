/*
 * Holds the outcome of each site validation check and renders them as localized report text.
 * GetDescription walks the checks in a fixed order. For each one it looks up a label in
 * SMEStrings.StringTable with the summary's culture and passes the label and the stored result to
 * GetStatusDescription. GetStatusDescription formats one bracketed status line, and the lines are
 * joined between asterisk banners and closing notes. Both methods catch exceptions and return a
 * fallback string instead of rethrowing.
 */
namespace SMBCInterfaces
{
    using System;
    using System.Globalization;
    using System.Text;

    using SMEStrings;

    /// <summary>
    /// Holds one outcome per site check, and every check starts as notperformed until it is run.
    /// </summary>
    public class SMValidationSummaryResult
    {
        /// <summary>
        /// Because every field starts as notperformed, any check that the caller never assigns
        /// appears in the report with the not-performed label rather than being left out.
        /// </summary>
        public SMValidationCheckResult smBcHostPass = SMValidationCheckResult.notperformed;

        public SMValidationCheckResult smSnapInfoLogLunConnectPass = SMValidationCheckResult.notperformed;

        public SMValidationCheckResult smAllLunPass = SMValidationCheckResult.notperformed;

        public SMValidationCheckResult smCheckCurrentStateoftheHost = SMValidationCheckResult.notperformed;

        public SMValidationCheckResult smCheckNetworkName = SMValidationCheckResult.notperformed;

        public SMValidationCheckResult smCheckStorageGroup = SMValidationCheckResult.notperformed;

        public SMValidationCheckResult smCheckLunInfo = SMValidationCheckResult.notperformed;

        public SMValidationCheckResult smCheckMirrors = SMValidationCheckResult.notperformed;

        public SMValidationCheckResult smSMTPMTA = SMValidationCheckResult.notperformed;

        /// <summary>
        /// Culture used to look up localized labels; defaults to en-US.
        /// </summary>
        public CultureInfo cultureDesc = new CultureInfo("en-US"); // default

        /// <summary>
        /// Formats one line as "&lt;check&gt;     :   [&lt;status&gt;]" followed by a blank line.
        /// An empty check name returns a localized error string.
        /// </summary>
        public static string GetStatusDescription(string strCheck, SMValidationCheckResult checkResult,CultureInfo cultureDesc)
        {
            // A failed lookup in the string table for this culture lands in the catch below, so
            // one bad label gives an error line instead of breaking the whole summary that
            // GetDescription is building.
            try
            {

                // An empty or null check name gets the error string alone, with none of the
                // trailing blank lines that a normal line ends with.
                if (String.IsNullOrEmpty(strCheck))
                {
                    return SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORGETSTATUS_63",cultureDesc);
                }

                // Starts out as the error label, so an unlisted result value is shown as an error.
                string strDesc = strCheck + "     :   [" + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERROR_16",cultureDesc) + "]";

                // Each known result value overwrites strDesc with its own label. For example, ok
                // with the check "Mirrors" gives "Mirrors     :   [" plus the OK label plus "]".
                // Any value not listed here keeps the error text set just above.
                if (checkResult == SMValidationCheckResult.err)
                {
                    strDesc = strCheck + "     :   [" + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERROR_16",cultureDesc) + "]";
                }
                else if (checkResult == SMValidationCheckResult.ok)
                {
                    strDesc = strCheck + "     :   [" + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_OK_17", cultureDesc) + "]";
                }
                else if (checkResult == SMValidationCheckResult.notperformed)
                {
                    strDesc = strCheck + "     :   [" + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_NOTPERFORMED_18",cultureDesc) + "]";
                }
                else if (checkResult == SMValidationCheckResult.warning)
                {
                    strDesc = strCheck + "     :   [" + SMEStrings.StringTable.GetString("SMBCINTERFACES_WARNING_96", cultureDesc) + "]";
                }

                // Two newlines end every status line, so consecutive checks in the summary are
                // separated by one blank line.
                strDesc = strDesc + System.Environment.NewLine + System.Environment.NewLine;

                return strDesc;
            }
            catch (Exception)
            {
                // This fallback looks up its string without cultureDesc.
                return SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORGETSTATUS_62");
            }
        }



        /// <summary>
        /// Builds the full summary block: a banner, one status line per check in a fixed order,
        /// then closing notes.
        /// </summary>
        public static string GetDescription(SMValidationSummaryResult result)
        {
            // strDesc is declared outside the try so that both catch blocks can return whatever
            // part of the report has already been built.
            string strDesc = string.Empty;
            try
            {
                // The heading is framed by the same row of asterisks that also closes the whole
                // block, with a blank line after it before the first check.
                strDesc = System.Environment.NewLine + @"**********************************************************" + System.Environment.NewLine;
                // result.cultureDesc is read before the null test below, so a null result throws
                // here and the catch returns the empty string.
                strDesc = strDesc + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_VALIDATIONSUMMA_19",result.cultureDesc) + System.Environment.NewLine;
                strDesc = strDesc + @"**********************************************************" + System.Environment.NewLine;
                strDesc = strDesc + System.Environment.NewLine;

                if (result == null)
                {
                    strDesc = strDesc + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_THEVALIDATIONSU_20",result.cultureDesc) + System.Environment.NewLine;
                    return strDesc;
                }

                // These calls fix the order of lines in the report. To add a check, add a field
                // above and a matching call here with its own label key; otherwise the new result
                // is never printed.
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_DRHOSTCONFIGURA_37",result.cultureDesc), result.smBcHostPass, result.cultureDesc);
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_LOGSNAPINFOLUN_98", result.cultureDesc), result.smSnapInfoLogLunConnectPass, result.cultureDesc);
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ALLEXCHANGELUNS_38",result.cultureDesc), result.smAllLunPass, result.cultureDesc);
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_CURRENTSTATEOFD_39",result.cultureDesc), result.smCheckCurrentStateoftheHost, result.cultureDesc);
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_NETWORKNAMECHEC_40",result.cultureDesc), result.smCheckNetworkName, result.cultureDesc);
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_STORAGEGROUPINF_41",result.cultureDesc), result.smCheckStorageGroup, result.cultureDesc);
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_LUNINFORMATIONC_42",result.cultureDesc), result.smCheckLunInfo, result.cultureDesc);
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_MIRRORINFORMATI_43",result.cultureDesc), result.smCheckMirrors, result.cultureDesc);
                strDesc = strDesc + SMValidationSummaryResult.GetStatusDescription(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_SMTPMTAINFORMAT_44",result.cultureDesc), result.smSMTPMTA, result.cultureDesc);

                // The closing notes follow directly after the last status line, whose two trailing
                // newlines already leave a blank line before them.
                strDesc = strDesc + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_PLEASENOTETHATI_21",result.cultureDesc) + System.Environment.NewLine;
                strDesc = strDesc + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_PLEASEREFERTHEA_22",result.cultureDesc) + System.Environment.NewLine;
                // The final asterisk row is preceded by a newline, so a blank line separates the
                // notes from the closing banner.
                strDesc = strDesc + System.Environment.NewLine + @"**********************************************************" + System.Environment.NewLine;

                return strDesc;
            }
            catch (Exception)
            {
                // On failure, whatever text was built so far is returned instead of throwing.
                return strDesc;
            }
            catch
            {
                return strDesc;
            }
        }
    }
}
