namespace SMBCCommonLib
{       //*****************************************************
        //  This class is Used to encapsulate Snap Mail Message
        //*****************************************************
    public class SMBCNotifyInfo
    {
            //sender of mail message (Can be empty if required use default)
        public string strFrom;
            //Intended recepient(s) of Mail message (Should contain contacts seperated by ';')
        public string strTo;
            //Smtp Server's name
        public string strSmtpSvr;
            //Subject for the Mail Message
        public string strSubject;
            //Body of Mail Message
        public string strMail;
            //Attachment in the form of File path
        public string strAttachment;


        public SMBCNotifyInfo(string from , string to , string smtpsvr , string subject 
            , string mail , string attachment)
        {
            strFrom = from;
            strTo = to;
            strSmtpSvr = smtpsvr;
            strSubject = subject;
            strMail = mail;
            strAttachment = attachment;
        }
        /// <summary>
        /// Every field starts empty rather than null.
        /// </summary>
        public SMBCNotifyInfo()
        {
            strFrom = string.Empty;
            strTo = string.Empty;
            strSmtpSvr = string.Empty;
            strSubject = string.Empty;
            strMail = string.Empty;
            strAttachment = string.Empty;
        }
    }
}
