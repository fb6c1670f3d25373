/*
 * Defines the workflow engine's state holder and the XML-serializable types that describe
 * activities and workflows, and turns a workflow definition into an SMWorkflow.
 * SMActivityMetadataStore.InitializeMetadata deserializes the activity catalog from an embedded
 * resource into a static store. SMWorkflowActivity.CreateInstance then gets its activity's
 * metadata through SMActivityMetadataStore.GetActivityDef and creates the implementing object from
 * an assembly name and a type name through Activator. SMWorkflowDefinition.CreateInstance calls
 * that for each selected activity and adds one empty input entry per data definition.
 * SMWorkflowEngine holds the current workflow, the operation state and the event sink that callers
 * set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    public partial class SMWorkflowEngine : ISMWorkFlowEngine, IDisposable
    {
        /// <summary>
        /// The workflow that WorkflowType and WorkflowInstance read through. It is null until Data
        /// is assigned, so those members need Data set first.
        /// </summary>
        SMWorkflow m_smWflow;
        SMBCOperationStatus m_State;
        ISMWFEngineEvents m_EventSink;

        bool bExecErrors;

        public SMWorkflowEngine()
        {
            using (SmLog log = new SmLog("SMBCCommonLib::SMWorkflowEngine::SMWorkflowEngine"))
            {
                m_EventSink = null;
                m_smWflow = null;
                m_State = SMBCOperationStatus.eNotInitialized;
                m_EventSink = null;
                bExecErrors = false;

            }
        }
        /// <summary>
        /// A null sink resets State to eNotInitialized and throws a reported SMException. The
        /// previously registered sink is kept in that case.
        /// </summary>
        public virtual void RegisterEventSink(ISMWFEngineEvents eventSink)
        {
            using (SmLog log = new SmLog("SMBCCommonLib::SMWorkflowEngine::RegisterEventSink"))
            {
                if (eventSink == null)
                {
                    m_State = SMBCOperationStatus.eNotInitialized;
                    SMException se = new SMException("Event Sink object is null. RegisterEventSink Failed-End");
                    SMLogMgr.ReportandLog(se);
                    throw se;

                }
                m_EventSink = eventSink;
            }
        }

        public virtual void CleanUp()
        {
            Dispose();
        }
        public virtual string WorkflowType
        {
            // Reads through m_smWflow, so this throws NullReferenceException when no workflow has
            // been assigned through Data.
            get { return m_smWflow.strWorkflowName; }
            set { m_smWflow.strWorkflowName = value; }
        }

        public virtual SMWorkflow Data
        {
            get { return m_smWflow; }
            set { m_smWflow = value; }
        }

        /// <summary>
        /// Unlike RegisterEventSink, this setter does no null check and leaves State unchanged.
        /// </summary>
        public virtual ISMWFEngineEvents Events
        {
            get { return m_EventSink; }
            set { m_EventSink = value; }
        }

        public virtual string WorkflowInstance
        {
            get
            {
                string strIdString = string.Empty;
                DateTime now = DateTime.Now;
                // A new id is built on each read from the workflow name, the local machine name
                // and the current time, formatted with the current culture.
                strIdString = m_smWflow.strWorkflowName + "_" + Environment.MachineName + "_" + now.ToString();

                return strIdString;
            }
            // The setter stores into strWFID, which this getter does not read back.
            set { m_smWflow.strWFID = value; }
        }

        public virtual SMBCOperationStatus State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        #region IDisposable Members

        private void ReleaseResources()
        {
            ReleaseUnmanagedResources();
        }

        private void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Both branches end in ReleaseUnmanagedResources: a true argument reaches it through
        /// ReleaseResources.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                ReleaseResources();
            }
            else
            {
                ReleaseUnmanagedResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed once the resources have been released.
            GC.SuppressFinalize(this);
        }

        #endregion
       
    }

    [Serializable]
    public class SMActivityMetadata
    {
        public SMActivityMetadata()
        {
            strActivityName = string.Empty;
            strAssembly = string.Empty;
            strType = string.Empty;
            bSupportsTransaction = false;
            strDesc = string.Empty;
        }
        /// <summary>
        /// Attributes of one catalog entry: name, description, assembly, type and
        /// transactionsupport. SMWorkflowActivity.CreateInstance uses the assembly and type
        /// attributes to create the activity object.
        /// </summary>
        [XmlAttribute("name")]
        public string strActivityName;

        [XmlAttribute("description")]
        public string strDesc;

        [XmlAttribute("assembly")]
        public string strAssembly;

        [XmlAttribute("type")]
        public string strType;

        [XmlAttribute("transactionsupport")]
        public bool bSupportsTransaction;
    }

    /// <summary>
    /// Root element activities_metadata. Because the list carries XmlElement, each entry is a
    /// repeated activity element directly under the root, with no wrapper element.
    /// </summary>
    [Serializable]
    [XmlRoot("activities_metadata")]
    public class SMActivityDefinitions
    {
        public SMActivityDefinitions()
        {
            listActivittDef = new List<SMActivityMetadata>();
        }

        [XmlElement("activity")]
        public List<SMActivityMetadata> listActivittDef;

    }

    /// <summary>
    /// One data element with name and type attributes; only the name is carried into the workflow
    /// input.
    /// </summary>
    [Serializable]
    public class SMWFDataDefinition
    {
        [XmlAttribute("name")]
        public string strName = string.Empty;
        [XmlAttribute("type")]
        public string strType = string.Empty;
    }

    [Serializable]
    public class SMWFDataDefinitionList
    {
        public SMWFDataDefinitionList()
        {
            listDataDefinitions = new List<SMWFDataDefinition>();
        }

        [XmlElement("data")]
        public List<SMWFDataDefinition> listDataDefinitions;

    }

    /// <summary>
    /// Content of the activities element of a workflow definition: repeated activity elements, each
    /// naming a catalog activity with abortonerror and id.
    /// </summary>
    public class SMWFActivityDefList
    {
        public SMWFActivityDefList()
        {
            listActDefinitions = new List<SMWorkflowActivity>();
        }

        [XmlElement("activity")]
        public List<SMWorkflowActivity> listActDefinitions;

    }

    public partial class SMActivityMetadataStore
    {
        /// <summary>
        /// The catalog shared by the whole process. InitializeMetadata replaces it with the
        /// deserialized resource, so calling it again reloads the catalog.
        /// </summary>
        static SMActivityDefinitions actMetadata = new SMActivityDefinitions();
        public static void InitializeMetadata()
        {
            TextReader readerString = null;
            XmlSerializer xmlser = null;
            try
            {
                using (SmLog log = new SmLog("SMBCCommonLib::SMActivityMetadataStore::InitializeMetadata"))
                {
                    // The catalog XML is read from the embedded resource string
                    // SMBCResources.SMActivityDefs rather than from a file.
                    readerString = new StringReader(SMBCResources.SMActivityDefs);
                    if (readerString == null)
                    {
                        SMLogMgr.Log("Error: The Activities metadata is null/empty/corrupt.");
                        SMException se1 = new SMException("Error: The Activities metadata is null/empty/corrupt.");
                        se1.Resolution = "The binaries seem to be corrupt. Please reinstall SnapManager for Exchange";
                        throw se1;
                    }

                    xmlser = new XmlSerializer(typeof(SMActivityDefinitions));

                    // The "as" cast stores null if the result is not an SMActivityDefinitions, and
                    // the check below then throws. Malformed XML instead makes Deserialize throw
                    // InvalidOperationException, which is wrapped by the general catch.
                    actMetadata = xmlser.Deserialize(readerString) as SMActivityDefinitions;

                    if (null == actMetadata)
                    {
                        SMLogMgr.Log("Error: Loading of Activity Metadata failed.The Activities metadata is null/empty/corrupt.");
                        SMException se2 = new SMException("Error: Loading of Activity Metadata failed.The Activities metadata is null/empty/corrupt.");
                        se2.Resolution = "The binaries seem to be corrupt. Please reinstall SnapManager for Exchange";
                        throw se2;
                    }
                    readerString.Close();
                    readerString.Dispose();
                    readerString = null;
                    xmlser = null;
                }
            }
            catch (SMException se2)
            {
                throw se2;
            }
            catch (Exception ex)
            {
                // Errors other than SMException become a reported SMException with a prefixed
                // message; SMExceptions thrown above pass through the first catch.
                SMException se = new SMException(ex);
                se.Message = "Error: An Unexpected Error occurred while loading the Activity metadata.\n" + se.Message;
                SMLogMgr.ReportandLog(se);
                throw se;
            }
            finally
            {
             }
        }
    }

    [Serializable]
    public class SMWorkflowActivity
    {
        public SMWorkflowActivity()
        {
            strActivityName = string.Empty;
            bAbortOnError = true;
            nId = -1;
        }

        [XmlAttribute("name")]
        public string strActivityName;

        /// <summary>
        /// Defaults to true when the abortonerror attribute is absent, as set in the constructor;
        /// nId defaults to -1 when id is absent.
        /// </summary>
        [XmlAttribute("abortonerror")]
        public bool bAbortOnError;

        [XmlAttribute("id")]
        public int nId;

        /// <summary>
        /// Builds a fresh SMActivity in the eNotInitialized state, with the name, id and abort flag
        /// copied from this definition. The description comes from the catalog entry with the same
        /// name.
        /// </summary>
        public SMActivity CreateInstance()
        {
            using (SmLog log = new SmLog("SMBCCommonLib::SMWorkflowActivity::CreateInstance"))
            {
                SMActivity smActivity = new SMActivity();
                smActivity.strActivityName = strActivityName;
                smActivity.nId = nId;
                smActivity.eState = SMBCOperationStatus.eNotInitialized;
                smActivity.bAbortOnError = bAbortOnError;

                SMActivityMetadata act = SMActivityMetadataStore.GetActivityDef(strActivityName);
                smActivity.strDesc = act.strDesc;
                System.Runtime.Remoting.ObjectHandle oh;
                // Activator.CreateInstance loads the assembly by name and runs the type's public
                // parameterless constructor. The assembly and type names come from the catalog,
                // not from the workflow definition.
                oh = System.Activator.CreateInstance(act.strAssembly, act.strType);
                if (oh != null)
                {
                    object oNet = oh.Unwrap();
                    // If the created type does not implement ISMActivity, iActivity is left null
                    // rather than an exception being thrown.
                    smActivity.iActivity = oNet as ISMActivity;
                }

                return smActivity;
            }
        }
    }



    /// <summary>
    /// Root element workflowdefinition, with workflowname, description and transactionsupport
    /// attributes, a datadefinitions child of data elements, and an activities child of activity
    /// elements.
    /// </summary>
    [Serializable]
    [XmlRoot("workflowdefinition")]
    public class SMWorkflowDefinition
    {
        public SMWorkflowDefinition()
        {
            strWorkflowName = string.Empty;
            bSupportsTransaction = false;
            listWfDataDefs = new SMWFDataDefinitionList();
            listWfActivityDefs = new SMWFActivityDefList();
            strDesc = string.Empty;
        }
        [XmlAttribute("workflowname")]
        public string strWorkflowName;

        [XmlAttribute("description")]
        public string strDesc;

        [XmlAttribute("transactionsupport")]
        public bool bSupportsTransaction;

        [XmlElement("datadefinitions")]
        public SMWFDataDefinitionList listWfDataDefs;

        [XmlElement("activities")]
        public SMWFActivityDefList listWfActivityDefs;

        public void CreateInstance(out SMWorkflow smWorkflow)
        {
            smWorkflow = null;
        }

        /// <summary>
        /// A non-empty lstActivities names the activities to create: only the defined activities
        /// whose name matches an entry case-insensitively are created. With a null or empty list,
        /// every defined activity is created, in definition order. For example, with definitions
        /// [A, B, C] and lstActivities ["b"], the workflow gets B.
        /// </summary>
        public void CreateInstance(List<string> lstActivities, out SMWorkflow smWorkflow)
        {
            using (SmLog log = new SmLog("SMBCCommonLib::SMWorkflowDefinition::CreateInstance"))
            {
                smWorkflow = new SMWorkflow();
                smWorkflow.strWorkflowName = strWorkflowName;
                smWorkflow.strDesc = strDesc;

                bool bActListBasedCreation = false;
                if (null != lstActivities && lstActivities.Count > 0)
                {
                    bActListBasedCreation = true;
                }
                foreach (SMWorkflowActivity wfAct in listWfActivityDefs.listActDefinitions)
                {
                    bool bCreateInstance = false;
                    // Despite its name, bCreateInstance true means "skip": in list mode it starts
                    // true and becomes false only when a name matches.
                    if (bActListBasedCreation)
                    {
                        bCreateInstance = true;
                        foreach (string strActName in lstActivities)
                        {
                            if (strActName.ToLower() == wfAct.strActivityName.ToLower())
                            {
                                bCreateInstance = false;
                                break;
                            }
                        }//end-foreach
                    }

                    if (true != bCreateInstance)
                    {
                        // Activities are added in the order they are defined, not the order of
                        // lstActivities, and each listed name matches at most one definition per
                        // pass.
                        smWorkflow.smActivityList.listActivities.Add(wfAct.CreateInstance());
                    }
                }//end-foreach

                // Every data definition becomes an input entry keyed by its name with an empty
                // value, whatever activities were selected.
                foreach (SMWFDataDefinition wfdata in listWfDataDefs.listDataDefinitions)
                {
                    SMWFInputData inputData = new SMWFInputData();
                    inputData.strKey = wfdata.strName;
                    inputData.strValue = string.Empty;
                    smWorkflow.workflowData.workflowInput.Add(inputData);
                }
            }
        }
    }
}
