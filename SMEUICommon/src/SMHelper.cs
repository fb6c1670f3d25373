/*
 * Gathers small UI helpers: string checks, an exception type, and routines that turn numeric
 * result codes into user-facing text. Error text is looked up first in a resource table keyed by
 * the code formatted as hex, then through SMHelper.SMErrorHandler, and finally falls back to a
 * generic message, so these lookups return text instead of throwing. SwitchLaunchResult maps a
 * launch result code to a message and tells the caller whether startup must stop.
 */
using System;
using System.Windows.Forms;
using SMEStrings;

namespace SMEUICommon
{
public class SMClusterException : Exception
{
	public SMClusterException(string strMsg):base(strMsg)
	{

	}
}


public class SMSTR
{
    /// <summary>
    /// Check input string is null or empty string or not.
    /// 
    /// </summary>
    /// <param name="str"></param>
    /// <returns>When the input srring is not null or not empty string return true,
    /// else return false.</returns>
    static public bool Valid(String str)
    {
        if (null == str || String.Empty == str)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Accepts whole numbers from 0 to 60 inclusive: "30" passes, while "61" and "abc" fail.
    /// Int32.TryParse uses its default style, so surrounding spaces and a sign are allowed, and "
    /// 5" passes.
    /// </summary>
    static public bool ValidateNumber(String str)
    {
        if (null == str || String.Empty == str)
        {
            return false;
        }

        int num;
        if (!Int32.TryParse(str, out num))
        {
            return false;
        }

        if (0 <= num && 60 >= num)
        {
            return true;
        }

        return false;
    }
}

public class SmeErrors
{
	public static string GetErrorDescriptionEx(int ErrorCode)
	{
		// Never throws. A null description, or any exception, including non-CLS ones caught by the
		// bare catch, gives an empty string.
		try
		{
			string str;
            str = SMHelper.SMErrorHandler.GetErrorDescription(ErrorCode);
            if (str == null)
               str = string.Empty;

			return str;
		}
		catch(System.Exception /*epx*/)
		{
		}
		catch
		{
		}
		return string.Empty;
	}


    public static string GetErrorDescription(int nErrorCode)
    {
        try
        {
            // The key is eight lower-case hex digits with a 0x prefix and an L suffix. 5 gives
            // "0x00000005L", and -1 gives "0xffffffffL" because a negative int formats as its
            // two's complement.
            string szCode = string.Format("0x{0:x8}L", nErrorCode  );
            string str = ErrorStrings.GetString(szCode);
		
            // Only null triggers the fallback; an empty string found in the table is returned as
            // it is.
            if ( null != str )
                return str;
															
			str = GetErrorDescriptionEx( nErrorCode );
            if (!string.IsNullOrEmpty(str))
                return str;

            return SMEStrings.StringTable.GetString("SMEUICOMMON_ANERROROCCURED_119");
        }
        catch (System.Exception ) 
        {
            return SMEStrings.StringTable.GetString("SMEUICOMMON_ANERROROCCURED_119");
        }
        catch
        {
            return SMEStrings.StringTable.GetString("SMEUICOMMON_ANERROROCCURED_119");
        }
    }
 

}

public class SMEErrorHandler
{
    public SMEErrorHandler()
    {
       
    }


    public static string FormatConnectionError(uint hr, string strErr)
    {
        try
        {
            // The result is the caller's text, a newline, then the formatted code line, so a null
            // strErr yields a string that starts with a newline. If formatting throws, a fixed
            // message replaces the whole result.
            string strErrorCode = string.Format(SMEStrings.StringTable.GetString("SMEUICOMMON_ERRORCODE0NTHE_120"),
                GetErrorCodeInHex(hr));
            if (strErr == null)
                strErr = string.Empty;
            strErr = strErr + "\n" + strErrorCode;

            return strErr;
        }
        catch (System.Exception)
        {
            return SMEStrings.StringTable.GetString("SMEUICOMMON_THESPECIFIEDSE_17");
        }
    }

	public static string FormatError(uint hr, string strErr)
	{
        // In the default unchecked context the cast keeps the bits, so codes of 0x80000000 and
        // above reach the lookup as negative numbers.
        string strErrDesp = SMHelper.SMErrorHandler.GetErrorDescription((int)hr);

        if (strErrDesp != null && strErrDesp != string.Empty)
            strErr = strErr + "\n" + strErrDesp;

        return strErr;
	}

    public static string GetErrorCodeInHex(uint hr)
    {
        try
        {
            // x4 sets a minimum of four digits: 0x1f gives "hr=0x001f", while 0x12345678 keeps all
            // eight.
            string strHex = string.Format("hr=0x{0:x4}", hr);
            return strHex;
        }
        catch (System.Exception ) 
        {
            return string.Format("hr={0}", hr);
        }
    }

    public static bool SwitchLaunchResult(uint hr,
                                     string strExchangeName,
                                     string strExchHost, out string szErr)
    {
  
         // Returns false only for the codes in the grouped compatibility branch and for
         // SMEERR_SME_NOTSUPPORT_E55. Every other failure still returns true with szErr set, so
         // callers must check szErr to show a warning. On S_OK, szErr stays null.
         szErr = null;
        
        if (hr != SMEHResults.S_OK) 
            {
                if( (hr == SMEHResults.SMEERR_BADSNAPINFO_KEY) )
                {
                    szErr = String.Format(StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_121"), 
                        strExchangeName);
				
                }
                else if (hr == SMEHResults.SMEERR_NOINSTALL_KEY)
                {
                    szErr = String.Format(StringTable.GetString("SMEUICOMMON_SNAPMANAGERSER_122"), 
                        strExchangeName);
				
                }

                    //SME refuses to start if the SnapDrive VSS Framework is not compatible
                else if (hr == SMEHResults.SMEERR_HASSELBLAD1_NOSP2 ||
                         hr == SMEHResults.SMEERR_EXCH55_FEATUREDISABLE ||
                         hr == SMEHResults.SMEERR_SNAPDRIVE_NOTINTERFACE4 || hr == SMEHResults.SMEERR_SNAPDRIVE_VERSION1 ||
                         hr == SMEHResults.SMEERR_VSSHWPROV_VERSIONTOONEW ||
                         hr == SMEHResults.SMEERR_VSSHWPROV_GALDALOR_NOFOUND ||
                         hr == SMEHResults.SMEERR_HASSELBLAD4_E2K_NOSP3 ||
                         hr == SMEHResults.SMEERR_HASSELBLAD4_E55_NOSP4
                         )
                {
                    if (hr == SMEHResults.SMEERR_HASSELBLAD1_NOSP2)
                    {
                        szErr = String.Format(
                            StringTable.GetString("SMEUICOMMON_THISVERSIONOFS_123"),
                            strExchangeName);
                    }
                    else if (hr == SMEHResults.SMEERR_HASSELBLAD4_E2K_NOSP3)
                    {
                        szErr = string.Format(
                            StringTable.GetString("SMEUICOMMON_THESELECTEDEXC_124"),
                            strExchangeName);
                    }
                    else if (hr == SMEHResults.SMEERR_HASSELBLAD4_E55_NOSP4)
                    {
                        szErr = string.Format(
                            StringTable.GetString("SMEUICOMMON_THESELECTEDEXC_125"),
                            strExchangeName);
                    }

                    else if (hr == SMEHResults.SMEERR_EXCH55_FEATUREDISABLE)
                    {
                        szErr = StringTable.GetString("SMEUICOMMON_EXCHANGE55ISNO_21");
                    }

                    else if (hr == SMEHResults.SMEERR_SNAPDRIVE_NOTINTERFACE4 ||
                             hr == SMEHResults.SMEERR_SNAPDRIVE_VERSION1)
                    {
                        // The second placeholder receives SMRegHelper.MAINFRAME_SD_ERR, a field of
                        // another class, not the field of the same name in SMConfig.
                        szErr = string.Format(
                            StringTable.GetString("SMEUICOMMON_THECURRENTLYIN_126"),
                            strExchangeName, SMRegHelper.MAINFRAME_SD_ERR
                            );
                    }

                    else if (hr == SMEHResults.SMEERR_VSSHWPROV_GALDALOR_NOFOUND)
                    {
                        // These two messages also name the host, passed in as strExchHost.
                        szErr = string.Format(
                            StringTable.GetString("SMEUICOMMON_SNAPMANAGERDET_127"),
                            strExchangeName, strExchHost);
                    }
                    else if (hr == SMEHResults.SMEERR_VSSHWPROV_VERSIONTOONEW)
                    {
                        szErr = String.Format(
                            StringTable.GetString("SMEUICOMMON_VERSIONOFDATAO_128"),
                            strExchangeName, strExchHost);
                    }
                    return false; //failed to start
                }
                //Ability to launch SME on a server and manage Exchange 5.5 environments
                else if (hr == SMEHResults.SMEERR_SME_NOTSUPPORT_E55)
                {
                    szErr = StringTable.GetString("SMEUICOMMON_FAILEDTOVERIFY_25");

                    return false;
                }

                else if (hr == SMEHResults.SMEERR_SNAPDRIVE_NOTINSTALL)
                {
                    szErr = string.Format( StringTable.GetString("SMEUICOMMON_FAILEDTOVERIFY_129"),
                        strExchangeName, strExchHost );
                }
                else if (hr == SMEHResults.REGDB_E_CLASSNOTREG)
                {
                    szErr = string.Format(
                        StringTable.GetString("SMEUICOMMON_FAILEDTOVERIFY_130"), strExchangeName);
                }
                else
                {
                    // Any failure code not listed above gets a generic message with no
                    // placeholders.
                    szErr = StringTable.GetString("SMEUICOMMON_FAILEDTOVERIFY_28");
                }


        }

        return true;
    }

}
}
