using System;
using GaldaLor.SnapManager.SMEServices;
using System.Xml.Serialization;

using System.ServiceModel;
using System.Windows.Forms;

namespace SMEUISnapin
{
    /// <summary>
    /// Container to hold the SME Server data.
    /// </summary>
    public class SMESvrData
    {
        #region Private variables

        /// <summary>
        /// True if server is registered already and showing in
        /// the known servers. False otherwise.
        /// </summary>
        [XmlIgnore]
        private bool m_bRegistered = false;

        /// <summary>
        /// Agent object belonging to this server
        /// </summary>
        [XmlIgnore]
        public SMEAgent m_Agent;

        /// <summary>
        /// SME Server info.
        /// </summary>
        [XmlIgnore]
        public SmeExchangeData m_svrData = new SmeExchangeData();

        #endregion // End Private variables

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strServer">Server Name.</param>
        /// <param name="strVersion">Version.</param>
        /// <param name="strDomain">Domain.</param>
        /// <param name="svrAgent">Agent belonging to the server info.</param>
        /// <param name="bReg">True if server is already registered.</param>
        public SMESvrData(
            string strServer,
            string strVersion,
            string strDomain,
            SMEAgent svrAgent,
            bool bReg)
        {
            // The agent and registration flag are set first; the three properties below write into
            // the default m_svrData created by the field initializer.
            this.m_Agent = svrAgent;
            this.m_bRegistered = bReg;

            this.Server = strServer;
            this.Version = strVersion;
            this.Domain = strDomain;
        }

        /// <summary>
        /// Parameterless constructor is required by XmlSerializer when reading the registration
        /// file.
        /// </summary>
        public SMESvrData()
        {
        }

        public bool Initialize(object objInit)
        {
            return true;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="svrData">SmeExchangeData struct.</param>
        /// <param name="bReg">True if server is already registered.</param>
        public SMESvrData(
            SmeExchangeData svrData,
            bool bReg)
        {
            // Stores the caller's object as is, so later property sets write into it.
            this.m_svrData = svrData;
            this.m_bRegistered = bReg;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="svrData">SmeExchangeData struct.</param>
        /// <param name="bReg">True if server is already registered.</param>
        /// <param name="svrAgent">Agent belonging to the server info.</param>
        public SMESvrData(
            SmeExchangeData svrData,
            bool bReg,
            SMEAgent svrAgent)
        {
            this.m_svrData = svrData;
            this.m_bRegistered = bReg;
            this.m_Agent = svrAgent;
        }

        #endregion // End Constructors

        #region Public properties

        /// <summary>
        /// Set/Get Server.
        /// </summary>
        [XmlAttribute(AttributeName="NAME")]
        public string Server
        {
            get
            {
                // Getters tolerate a null m_svrData, but the setters do not and will throw.
                if (this.m_svrData == null)
                    return String.Empty;

                return this.m_svrData.strServerName;
            }
            set
            {
                this.m_svrData.strServerName = value;
            }
        }
        /// <summary>
        /// Set/Get Version.
        /// </summary>
        [XmlAttribute(AttributeName = "VERSION")]
        public string Version
        {
            get
            {
                if (this.m_svrData == null)
                    return String.Empty;

                return this.m_svrData.strVersion;
            }
            set
            {
                this.m_svrData.strVersion = value;
            }
        }
        /// <summary>
        /// Set/Get Domain.
        /// </summary>
        [XmlAttribute(AttributeName = "DOMAIN")]
        public string Domain
        {
            get
            {
                if (this.m_svrData == null)
                    return String.Empty;

                // The DOMAIN attribute round-trips through strDistinguishedName, not a separate
                // field.
                return this.m_svrData.strDistinguishedName;
            }
            set
            {
                this.m_svrData.strDistinguishedName = value;
            }
        }

        /// <summary>
        /// Set/Get Registered.
        /// </summary>
        [XmlIgnore]
        public bool Registered
        {
            set
            {
                this.m_bRegistered = value;
            }
            get
            {
                return this.m_bRegistered;
            }
        }

        #endregion // End Public properties
    }
}
