/*
 * Loads the two built-in workflow definitions, validation and failover, from XML strings in the
 * library resources into static fields. It throws SMException when either string is empty or does
 * not deserialize to an SMWorkflowDefinition. Validation is loaded first, so a failure there means
 * failover is never attempted, while a failure in failover leaves validation already assigned.
 */
using System.IO;
using System.Xml.Serialization;
using SMBCCommonLib;
using SMBCInterfaces;

namespace SMBCExchangeLib
{
    public partial class SMWkFlowMetadataStore
    {
        /// <summary>
        /// Reads the validation and failover workflow definitions from the library's resources
        /// (SMWFValidationDef, SMWFFailoverDef) into the shared definitions.
        /// </summary>
        public static void InitializeMetadata()
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMWkFlowMetadataStore::InitializeMetadata"))
            {
                metadataValidation = Load(SMBCResources.SMWFValidationDef, "validation");
                metadataFailover = Load(SMBCResources.SMWFFailoverDef, "failover");
            }
        }

        static SMWorkflowDefinition Load(string strXml, string strName)
        {
            // An empty resource string gets a Resolution text pointing to reinstallation, because
            // the definition is built into the binaries.
            if (string.IsNullOrEmpty(strXml))
            {
                SMException se = new SMException("Error: The " + strName + " workflow definition is null/empty/corrupt.");
                se.Resolution = "The binaries seem to be corrupt. Please reinstall SnapManager for Exchange";
                throw se;
            }
            using (StringReader reader = new StringReader(strXml))
            {
                // Malformed XML makes Deserialize throw InvalidOperationException, which is not
                // wrapped here and propagates unchanged. The null check covers only a result that
                // is null or of another type.
                XmlSerializer xmlser = new XmlSerializer(typeof(SMWorkflowDefinition));
                SMWorkflowDefinition def = xmlser.Deserialize(reader) as SMWorkflowDefinition;
                if (def == null)
                {
                    throw new SMException("Error: Loading of the " + strName + " workflow definition failed.");
                }
                return def;
            }
        }
    }
}
