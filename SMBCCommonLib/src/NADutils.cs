using System;
using System.Collections.Generic;

using System.ServiceModel;

using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;


using System.Management;


using SMStrings;

using SMEStrings;

using System.Security.Permissions;




using System.Timers;



using System.Management.Automation;
using Microsoft.Win32;


using SMBCInterfaces;
using SMHelpers;

namespace SMBCCommonLib
{
/*
 * SMWFInputData
 * 
 * Simple class that represnts one parameter for SMWFData class
 * 
 * 
 * 
 */
	[Serializable]
	public class SMWFInputData
	{
	    /// <summary>
	    /// Serialized as the name attribute of each data element, for example &lt;data
	    /// name="k"&gt;&lt;value&gt;v&lt;/value&gt;&lt;/data&gt;.
	    /// </summary>
	    [System.Xml.Serialization.XmlAttribute("name")]
		public string strKey;

	    [System.Xml.Serialization.XmlElement("value")]
		public string strValue;

		public SMWFInputData()
		{
			// Both fields start empty rather than null, so an element without a value still reads
			// back as an empty string.
			strKey = string.Empty;
			strValue = string.Empty;
		}


	}


/*
 * SMWFDataValue
 *
 * This class represents object data that gatters from the string data.
 * 
 */ 
	public class SMWFDataValue
	{
		public string strValue;

		public SMWFDataValue()
		{
			strValue = string.Empty;
		}


	}


	/*
	 * SMWFData
	 * 
	 * This class represents all parameter inside the workflow.
	 * Data is pared with the help of the SMWFInputData class. 
	 * 
	 * As well as the SMWFDataValue the strValue could be marshed into the object. 
	 * 
	 * 
	 * 
	 * 
	 */
	[Serializable]
	public class SMWFData
	{


		public SMWFData()
		{
			workflowInput = new List<SMWFInputData>();

			// Keys are matched case-insensitively, so "Foo" and "foo" name the same entry; adding
			// both with Add throws.
			workflowData = new System.Collections.Generic.Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
		    workflowOutput = new System.Collections.Generic.Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
			


		}

		/// <summary>
		/// Each item becomes a repeated data element directly under wfdata, with no wrapper
		/// element.
		/// </summary>
		[System.Xml.Serialization.XmlElement("data")]
		public List<SMWFInputData> workflowInput;

		/// <summary>
		/// Not written to XML; only workflowInput round-trips, so this map must be refilled after
		/// deserialization.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.Dictionary<System.String, System.Object> workflowData;

        /// <summary>
        /// Output values are also excluded from XML and are lost when the workflow is serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.Dictionary<System.String, System.Object> workflowOutput;




	}


	/*
	 * SMActivity
	 * 
	 * This class represent one activity as XML element.
	 * It collects all needed actiont to start and to issue 
	 * messaging between each and my actvity. 
	 * 
	 */ 
	[Serializable]
	public class SMActivity
	{
	    [System.Xml.Serialization.XmlAttribute("name")]
		public string strActivityName;
	    [System.Xml.Serialization.XmlAttribute("description")]
		public string strDesc;

        [System.Xml.Serialization.XmlAttribute("state")]
        public SMBCInterfaces.SMBCOperationStatus eState;

        [System.Xml.Serialization.XmlAttribute("abortonerror")]
		public bool bAbortOnError;

        [System.Xml.Serialization.XmlAttribute("id")]
        public Int32 nId;

        /// <summary>
        /// The runtime activity object is not serialized and is null after XML is loaded.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ISMActivity iActivity;

		public SMActivity()
		{
			strActivityName = string.Empty;
            // A state attribute missing from the XML leaves this default in place.
            eState = SMBCInterfaces.SMBCOperationStatus.eIdle; 
			// A new activity stops the workflow on error unless the XML sets abortonerror to
			// false.
			bAbortOnError = true;
			strDesc = string.Empty; 

		}

	}


	/*
	 * SMActivityList
	 * 
	 * This class simply container of XML elements.
	 * 
	 * 
	 * 
	 */ 

	[Serializable]
	public class SMActivityList
	{
		public SMActivityList()
		{
			listActivities = new List<SMActivity>();
		}

		/// <summary>
		/// Activities are stored as repeated activity elements inside activities, in list order.
		/// </summary>
		[System.Xml.Serialization.XmlElement("activity")]
		public List<SMActivity> listActivities;


	}


     /*
     * SMWorkflow
     * 
     * This class is the main enity of the workflow that represents 
     * the list of actvuties and the workflow data. 
     * 
     * 
     * 
     */ 

	[Serializable]
	[XmlRoot("workflow")]
	public class SMWorkflow
	{

        [System.Xml.Serialization.XmlAttribute("name")]
		public string strWorkflowName;

        [System.Xml.Serialization.XmlAttribute("description")]
		public string strDesc;
		
        [System.Xml.Serialization.XmlElement("wfdata")]
		public SMWFData workflowData;

        [System.Xml.Serialization.XmlElement("activities")]
		public SMActivityList smActivityList;

        /// <summary>
        /// The workflow ID is runtime-only and stays empty after deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string strWFID;

		public SMWorkflow()
		{
			strWorkflowName = string.Empty;
			workflowData = new SMWFData();

			smActivityList = new SMActivityList();

			strWFID = string.Empty;
			
			strDesc = string.Empty;

		}


		/// <summary>
		/// Returns true when any activity name matches, ignoring case; a null or empty name, a
		/// missing list or an empty list gives false.
		/// </summary>
		public bool IsActivityinWorkflow(string strActivity)
		{
			try
			{
				if (string.IsNullOrEmpty(strActivity))
					return false;

				if (null == smActivityList)
					return false;
				if (null == smActivityList.listActivities)
					return false;

				if (smActivityList.listActivities.Count <= 0)
					return false;

				foreach (SMActivity oTemp in smActivityList.listActivities)
				{
					// An activity with a null name throws here, and the catch below turns that
					// into false for the whole search.
					if (oTemp.strActivityName.ToLower() == strActivity.ToLower())
						return true;
				}


			}
			catch (Exception)
			{ }
			return false;
		}





	}



    public partial class SMBCEventsHelper
    {
        public SMBCEventsHelper()
        { }

        public delegate void LogInfo(string strLog);
    }

}
