/*
 * Holds one cluster resource's basic fields and two case-insensitive property dictionaries, and
 * fills them from one of three sources: a typed SMResource subclass, a WMI MSCluster_Resource
 * object, or counted ClusProp property lists. The WMI and ClusProp paths then run two WQL
 * association queries against the cluster scope built in the constructor, first finding the
 * resource group from the resource name and then the group's owner node, so the group must be
 * known before the owner lookup. The explicit conversion operators and _Convert go the other way,
 * building typed SMResource objects from the stored fields and private properties through
 * GetPrivateProperty. _wql_checkexistence builds a WQL query that matches a resource by name, type
 * and chosen private property values.
 */
using System;
using System.Runtime.InteropServices;

using System.Collections.Generic;
using System.Management;
using SMBCInterfaces;



namespace SMBCCommonLib
{
	public partial class SMClusterResource
	{
		/// <summary>
		/// Currently Processed machine.
		/// </summary>
		protected string m_strMachine;

		/// <summary>
		/// WMI scope for the cluster namespace, built from m_strMachine by
		/// SMWmiQueries._scope_cluster; every searcher in the Initialize overloads is created
		/// against it, so it has to be set before any of them runs.
		/// </summary>
		protected string _scope_cluster;


		/// <summary>
		/// Sets up the object only when SMStr.IsValid accepts the machine name; otherwise neither
		/// Init nor the scope runs, so the fields keep their CLR defaults, including null
		/// dictionaries and a null scope.
		/// </summary>
		public SMClusterResource(string strMachine)
		{
			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::SMClusterResource - Begin");

				if (SMStr.IsValid(strMachine))
				{
					// Init resets the resource fields and creates the dictionaries; it does not
					// touch m_strMachine, which is assigned next and then used to derive the
					// scope.
					Init();
					m_strMachine = strMachine;
                    _scope_cluster = SMWmiQueries._scope_cluster(m_strMachine);
				}
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::SMClusterResource - End");
			}

		}

		/// <summary>
		/// Takes no machine name, so the scope is derived from whatever m_strMachine holds when
		/// this runs.
		/// </summary>
		public SMClusterResource()
		{
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::SMClusterResource - Begin");

			Init();
            _scope_cluster = SMWmiQueries._scope_cluster(m_strMachine);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::SMClusterResource - End");
		}

		/// <summary>
		/// Resource Name.
		/// </summary>
		public string strName;

		/// <summary>
		/// Resource Type.
		/// </summary>
		public string strType;

		/// <summary>
		/// Resource State.
		/// </summary>
		public SMClusterResourceState state;

		/// <summary>
		/// Owner Cluster Node's name.
		/// </summary>
		public string strOwner;

		/// <summary>
		/// Name of the resource group to which this resource belongs.
		/// </summary>
		public string strResGroup;

		/// <summary>
		/// Status of the resource.
		/// </summary>
		public string strStatus;

		/// <summary>
		/// List of common/public properties of the resource.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, SMCIMProperty> _props;

		/// <summary>
		/// List of private/specific properties of the resource
		/// </summary>
		public System.Collections.Generic.Dictionary<string, SMCIMProperty> _priv_props;

		/// <summary>
		/// Initializes the basic properties of the resource to the default value.
		/// </summary>
		public void Init()
		{
			// The try/finally exists only so the End log line is written even if an allocation
			// throws.
			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Init - Begin");

				// Every string field starts as empty rather than null, so callers such as _Convert
				// can call ToLower on strType without a null check.
				strName = string.Empty;
				strType = string.Empty;
				state = SMClusterResourceState.ClusterResourceStateUnknown;
				strOwner = string.Empty;
				strResGroup = string.Empty;
				strStatus = string.Empty;

				// OrdinalIgnoreCase makes "networkname" and "NetworkName" the same key;
				// GetResProperty and _wql_checkexistence depend on this. Calling Init again
				// replaces both dictionaries, dropping all properties gathered earlier.
				_props = new System.Collections.Generic.Dictionary<string, SMCIMProperty>(System.StringComparer.OrdinalIgnoreCase);
				_priv_props = new System.Collections.Generic.Dictionary<string, SMCIMProperty>(System.StringComparer.OrdinalIgnoreCase);
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Init - End");
			}
		}

		/// <summary>
		/// Each Initialize*Res method sets strType and adds fixed keys to _priv_props with
		/// Dictionary.Add, which throws ArgumentException on an existing key, so each should run at
		/// most once after Init.
		/// </summary>
		public void InitializeSysAttRes(SMExSystemAttendant res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeSysAttRes - Begin");

			strType = SMResTypes._res_exsystemattendant;

			// These key names are the ones the matching explicit operator reads back with
			// GetPrivateProperty, so a renamed key comes back as null or 0 after conversion.
			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			// Tagged UInt32; the operator later reads it with GetPrivateProperty<uint>, which
			// unboxes, so the stored boxed value must be a uint for the read to succeed.
			pPP = new SMCIMProperty("ResourceBuild", res.nResourceBuild, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("ResourceVersion", res.nResourceVersion, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeSysAttRes - End");
		}

		/// <summary>
		/// Stores the two string properties that the SMExMsgTranferAgent operator reads back:
		/// NetworkName and DestPath.
		/// </summary>
		public void InitializeMsgTransferAgentRes(SMExMsgTranferAgent res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeMsgTransferAgentRes - Begin");

			strType = SMResTypes._res_exmtagent;
			
			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("DestPath", res.strDestPath, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeMsgTransferAgentRes - End");
		}

		/// <summary>
		/// Same two keys as the transfer agent case, but strType is set to the store resource type,
		/// which is what _Convert later switches on.
		/// </summary>
		public void InitializeInformationStoreRes(SMExInformationStore res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeInformationStoreRes - Begin");

			strType = SMResTypes._res_exstore;
			
			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("DestPath", res.strDestPath, CimType.String);
			_priv_props.Add(pPP.Name, pPP);


			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeInformationStoreRes - End");
		}

		/// <summary>
		/// Only NetworkName is kept for this type, matching the single private property the
		/// SMExRoutingService operator reads.
		/// </summary>
		public void InitializeRoutingSvcRes(SMExRoutingService res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeRoutingSvcRes - Begin");

			strType = SMResTypes._res_exroutingservice;

			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeRoutingSvcRes - End");
		}

		/// <summary>
		/// Uses ApplicationName and ApplicationPath instead of NetworkName; these are the keys the
		/// SMMSSearchServiceInstance operator reads.
		/// </summary>
		public void InitializeSearchInstRes(SMMSSearchServiceInstance res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeSearchInstRes - Begin");

			strType = SMResTypes._res_exsearch;
			
			pPP = new SMCIMProperty("ApplicationName", res.strApplicationName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("ApplicationPath", res.strApplicationPath, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeSearchInstRes - End");
		}

		/// <summary>
		/// NetworkName plus a UInt32 ProtocolInstanceId; the HTTP, POP3 and IMAP4 methods below
		/// store the same pair under different strType values.
		/// </summary>
		public void InitializeSmtpSvrInstRes(SMExSMTPInstance res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeSmtpSvrInstRes - Begin");

			strType = SMResTypes._res_exsmtpserver;

			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("ProtocolInstanceId", res.nProtocolInstanceId, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeSmtpSvrInstRes - End");
		}

		/// <summary>
		/// Same pair of keys as the SMTP case, without the Begin/End log lines the other methods
		/// write.
		/// </summary>
		public void InitializeHttpSvrInstRes(SMExHttpInstance res)
		{
			SMCIMProperty pPP = null;

			strType = SMResTypes._res_exhttpserver;

			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("ProtocolInstanceId", res.nProtocolInstanceId, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);
		}

		public void InitializePOP3SvrInstRes(SMExPOP3Instance res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializePOP3SvrInstRes - Begin");

			strType = SMResTypes._res_expop3;
			
			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("ProtocolInstanceId", res.nProtocolInstanceId, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializePOP3SvrInstRes - End");
		}

		public void InitializeIMAP4SvrInstRes(SMExIMAP4Instance res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeIMAP4SvrInstRes - Begin");

			strType = SMResTypes._res_eximap4;
			

			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("ProtocolInstanceId", res.nProtocolInstanceId, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeIMAP4SvrInstRes - End");
		}

		/// <summary>
		/// The net name goes under the key "Name" in _priv_props; it is separate from strName,
		/// which holds the resource's own name.
		/// </summary>
		public void InitializeNetNameRes(SMNetNameResource res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeNetNameRes - Begin");

			strType = SMResTypes._res_netname;

			pPP = new SMCIMProperty("Name", res.strNetName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			// The three flag values are tagged UInt32 and read back by the SMNetNameResource
			// operator as uint.
			pPP = new SMCIMProperty("RequireDNS", res.RequireDNS, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("RequireKerberos", res.RequireKerberos, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("RemapPipeNames", res.RemapPipeNames, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("CreatingDC", res.strCreatingDC, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeNetNameRes - End");
		}

		/// <summary>
		/// Stores five keys; the string ones (Network, Address, SubnetMask) are quoted when used in
		/// _wql_checkexistence, while the two UInt32 flags are written unquoted.
		/// </summary>
		public void InitializeIPAddressRes(SMIPAddressResource res)
		{
			SMCIMProperty pPP = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeIPAddressRes - Begin");

			strType = SMResTypes._res_ipaddress;

			pPP = new SMCIMProperty("Network", res.strNetwork, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("Address", res.strIPAddress, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("SubnetMask", res.strSubNetMask, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("EnableNetBIOS", res.bEnableNetBIOS, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			pPP = new SMCIMProperty("OverrideAddressMatch", res.bOverrideAddressMatch, CimType.UInt32);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeIPAddressRes - End");
		}

		/// <summary>
		/// Sets the database type and only NetworkName, the single private property the
		/// SMExDatabase operator reads.
		/// </summary>
		public void InitializeDatabaseRes(SMExDatabase res)
		{
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeDatabaseRes - Begin");

			SMCIMProperty pPP = null;
			strType = SMResTypes._res_exdb;

			pPP = new SMCIMProperty("NetworkName", res.strNetworkName, CimType.String);
			_priv_props.Add(pPP.Name, pPP);

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitializeDatabaseRes - End");
		}

		/// <summary>
		/// Initialize all the members of the Cluster Resource object with specified values.
		/// </summary>
		/// <param name="res">An object of type SMBCInterfaces::SMResource.</param>
		public void Initialize(SMResource res)
		{
			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Initialize - Begin");

				// A null argument is ignored and leaves the object as it was, apart from the log
				// lines.
				if (res != null)
				{
					// The shared fields are copied before the type dispatch, so even an
					// unsupported subclass ends up with name, group, state, status and owner set.
					strName = res.strName;
					strResGroup = res.strResourceGroup;
					state = res.ResourceState;
					strStatus = res.strStatus;
					strOwner = res.strOwnerNode;

					// Type tests run top to bottom and the first match wins; when none matches,
					// strType keeps its previous value, no private properties are added, and the
					// type name is only logged.
					if (res is SMExSystemAttendant)
					{
						InitializeSysAttRes(res as SMExSystemAttendant);
					}
					else if (res is SMExMsgTranferAgent)
					{
						InitializeMsgTransferAgentRes(res as SMExMsgTranferAgent);
					}
					else if (res is SMExInformationStore)
					{
						this.InitializeInformationStoreRes(res as SMExInformationStore);
					}
					else if (res is SMExRoutingService)
					{
						this.InitializeRoutingSvcRes(res as SMExRoutingService);
					}
					else if (res is SMMSSearchServiceInstance)
					{
						this.InitializeSearchInstRes(res as SMMSSearchServiceInstance);
					}
					else if (res is SMExSMTPInstance)
					{
						this.InitializeSmtpSvrInstRes(res as SMExSMTPInstance);
					}
					else if (res is SMExHttpInstance)
					{
						this.InitializeHttpSvrInstRes(res as SMExHttpInstance);
					}
					else if (res is SMExPOP3Instance)
					{
						this.InitializePOP3SvrInstRes(res as SMExPOP3Instance);
					}
					else if (res is SMExIMAP4Instance)
					{
						this.InitializeIMAP4SvrInstRes(res as SMExIMAP4Instance);
					}
					else if (res is SMNetNameResource)
					{
						this.InitializeNetNameRes(res as SMNetNameResource);
					}
					else if (res is SMIPAddressResource)
					{
						this.InitializeIPAddressRes(res as SMIPAddressResource);
					}
					else
					{
						SMLogMgr.Log(string.Format("Unsupported Resource Type: {0} passed for initialization.",
								res.GetType().ToString()));
					}
				}
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Initialize - End");
			}


		}

		/// <summary>
		/// Initializes the Cluster Resource object using the specified CIM Object.
		/// </summary>
		/// <param name="pMObj">ManagementObject object returned by ManagementObjectSearcher</param>
        public void Initialize(ManagementObject pMObj, [MarshalAs(UnmanagedType.U1)] bool bInitGroup,
                                                            [MarshalAs(UnmanagedType.U1)] bool bInitOwner)
		{
			ManagementObjectCollection mObjc = null;

			string key = null;
			ManagementObject[] resgrpRel = null;
			string resGroup = null;

			string ownerKey = null;
			ManagementObject[] ownerRel = null;

			ManagementObjectSearcher resGrpMOS;
			ManagementObjectSearcher owMOS;

			SMBCInterfaces.SMException smEx = null;
			Exception ex = null;
			string clsType = null;
			SMBCInterfaces.SMException _smEx = null;

			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Initialize - Begin");

				// A null object is reported through ReportandLog and thrown as an SMException,
				// which the outer catch rethrows unchanged.
				if (pMObj == null)
				{
					smEx = new SMException("The Management Object passed for initialization is null/empty.");
					SMLogMgr.ReportandLog(smEx);
					throw smEx;
				}

				// __CLASS is the WMI system property holding the object's class name; an empty or
				// non-string value is rejected before any field is touched.
				clsType = pMObj.Properties["__CLASS"].Value as string;
				if (!SMStr.IsValid(clsType))
				{
					_smEx = new SMException("The Management Object passed for initialization is not valid.");
					SMLogMgr.ReportandLog(_smEx);
					throw _smEx;
				}

				// Both sides are lower-cased, so the class check ignores case.
				if (clsType.ToLower() != "MSCluster_Resource".ToLower())
				{
					_smEx = new SMException("The Management Object passed for initialization is not of Class: MSCluster_Resource.");
					SMLogMgr.ReportandLog(_smEx);
					throw _smEx;
				}

				SMLogMgr.Log("Initializing the Resource information: [Processing]");
				this.strName = pMObj.Properties["Name"].Value as string;
				this.strType = pMObj.Properties["Type"].Value as string;
				// WMI returns State boxed as a UInt32; it is unboxed to uint first and then
				// converted to the enum. A null State would make the unboxing throw and end the
				// whole call.
				this.state = (SMClusterResourceState)(UInt32)(pMObj.Properties["State"].Value);
				this.strStatus = pMObj.Properties["Status"].Value as string;

				// A missing Status comes back as null and is stored as empty, keeping the
				// no-null-strings rule that Init sets up.
				if (this.strStatus == null)
				{
					this.strStatus = System.String.Empty;
				}

				SMLogMgr.Log("Name=" + strName + "; Type=" + strType);

				// InitProperties adds to the dictionaries with Add, so this relies on them being
				// empty; a second Initialize on the same object without Init would hit duplicate
				// keys.
				this.InitProperties(pMObj.Properties);
				SMLogMgr.Log("Initializing the Resource information: [Completed]");

				mObjc = null;
				resgrpRel = null;

				if (bInitGroup)
				{
					SMLogMgr.Log("Initializing the Resource Group information for the resource: [Processing]");

                    // The association query is keyed on the resource name just read; the first
                    // result's GroupComponent reference path is reduced to a bare group name by
                    // _Trim_ResGroup.
                    key = SMWmiQueries._wql_resgroup_assoc(this.strName);
                    resGrpMOS = SmWmiConnection.GetSearcher(_scope_cluster, key);
					mObjc = resGrpMOS.Get();
					resgrpRel = new ManagementObject[1];
					// The result is copied into a one-element array, so only the first associated
					// group is read.
					mObjc.CopyTo(resgrpRel, 0);

					resGroup = resgrpRel[0].Properties["GroupComponent"].Value as string;
					this.strResGroup = SMWmiQueries._Trim_ResGroup(resGroup);

					SMLogMgr.Log("Initializing the Resource Group[" + resGroup + "] information for the resource: [Completed]");
				}

				// The owner query uses strResGroup, so it depends on the group step above; with
				// bInitGroup false it runs with whatever strResGroup already holds, which is empty
				// right after Init.
				if (bInitOwner)
				{
					try
					{
						SMLogMgr.Log("Initializing the Owner Node information for the resource: [Processing]");

                        ownerKey = SMWmiQueries._wql_group_owner(this.strResGroup);
						owMOS = SmWmiConnection.GetSearcher(_scope_cluster, ownerKey);
						mObjc = owMOS.Get();
						ownerRel = new ManagementObject[1];
						mObjc.CopyTo(ownerRel, 0);

						ownerKey = ownerRel[0].Properties["GroupComponent"].Value as string;
						strOwner = SMWmiQueries._Trim_OwnerNode(ownerKey);
						SMLogMgr.Log("OwnerKey = " + ownerKey + "; Owner = " + strOwner);
					}
					catch (Exception _ex_)
					{
						ex = _ex_;
						this.strOwner = string.Empty;
						SMLogMgr.Log("An Unexpected error occurred while retrieving the owner of the Resource: " +
									this.strName +
									",Resource Group: " +
									this.strResGroup);
						SMLogMgr.Log("Error Details:" + ex.Message);
					}
					finally
					{
						SMLogMgr.Log("Initializing the Owner Node information for the resource: [Completed]");
					}
				}
			}
			catch (Exception _ex_)
			{
				ex = _ex_;
				// SMExceptions raised by the validation checks above are rethrown as they are.
				if (ex is SMException)
					throw ex;

				smEx = new SMException(ex);
				smEx.Message = "An Unexpected error occurred while initializing the resource object with CIM Object."
							+ "\nDetails:" + ex.Message;
				throw ex;
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Initialize - End");
			}
		}

        /// <summary>
        /// Initializes the Cluster Resource object using the specified CIM Object.
        /// </summary>
        /// <param name="pMObj">ManagementObject object returned by ManagementObjectSearcher</param>
        public void Initialize(ManagementObject pMObj)
        {
            SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Initialize - Begin");
            // Runs the full path, including both the resource group and owner node lookups.
            Initialize(pMObj, true, true);
            SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Initialize - End");
        }


        /// <summary>
        /// Initializes the Cluster Resource object using the parameters of "cluster_resource" object.
        /// </summary>
        /// <param name="cCommonCount">Count of Common Properties.</param>
        /// <param name="cPrivCount">Count of Private Properties.</param>
        /// <param name="pCommonProps">list of Common Properties returned by ClusterResourceControl(CLUSCTL_RESOURCE_GET_COMMON_PROPERTIES)</param>
        /// <param name="pPrivProps">List of Private Properties returned by ClusterResourceControl(CLUSCTL_RESOURCE_GET_PRIVATE_PROPERTIES)</param>
        /// <param name="strMachine">Name of the machine whose cluster services must be queried.</param>
        /// <param name="strType">Type of resource for which the ClusterResourceControl API (CLUSCTL_RESOURCE_GET_COMMON_PROPERTIES) is invoked.</param>
        public unsafe void Initialize(Int32 cCommonCount, Int32 cPrivCount, ClusProp* pCommonProps, ClusProp* pPrivProps, string strMachine, string strType)
        {
            ManagementObject[] resgrpRel = null;
            ManagementObject[] ownerRel = null;

            Exception ex = null;
            SMBCInterfaces.SMException smExn = null;
            ManagementObjectCollection mObjc = null;

            string key = null;
            string resGroup = null;
            string ownerKey = null;
            ManagementObjectSearcher resGrpMOS = null;
            ManagementObjectSearcher owMOS = null;
            
            try
            {
                SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Initialize - Begin");
                SMLogMgr.Log("Initializing the Resource information: NEW [Processing]");

  	                // The argument named strMachine becomes the resource name and is the key for
  	                // the resource group query below; strStatus is set to empty because this path
  	                // has no status source.
  	                this.strName = strMachine;
		            this.strType = strType;
		            this.strStatus = string.Empty;
                                        
                    // Fills _props and _priv_props from the caller's ClusProp pointers and counts;
                    // the caller owns that memory and must keep it valid for the duration of this
                    // call.
                    ClusApiInitProperties(cCommonCount, cPrivCount, pCommonProps, pPrivProps);
                    
                    SMLogMgr.Log("Common Props = " + cCommonCount);
                    SMLogMgr.Log("Private Props = " + cPrivCount);
                                                            
                    SMLogMgr.Log("Name of resource = " + this.strName);
		            SMLogMgr.Log("Type of resource = " + this.strType);

                SMLogMgr.Log("ClusApi: First Query replacement Successfully [Completed]");
                mObjc = null;
                resgrpRel = null;

                if (true)
                {
                    SMLogMgr.Log("Initializing the Resource Group information for the resource: [Processing]");

                    // Same association lookup as the WMI overload, run every time here; a failure
                    // in it propagates out of the method.
                    key = SMWmiQueries._wql_resgroup_assoc(this.strName);

                    SMLogMgr.Log("Query GetResGroups: " + key);

                    resGrpMOS = SmWmiConnection.GetSearcher(_scope_cluster, key);
                    mObjc = resGrpMOS.Get();
                    resgrpRel = new ManagementObject[1];
                    mObjc.CopyTo(resgrpRel, 0);

                    resGroup = resgrpRel[0].Properties["GroupComponent"].Value as string;
                    this.strResGroup = SMWmiQueries._Trim_ResGroup(resGroup);

                    SMLogMgr.Log("Initializing the Resource Group[" + resGroup + "] information for the resource: [Completed]");
                }

                if (true)
            {
                try
                {
                    SMLogMgr.Log("Initializing the Owner Node information for the resource: [Processing]");

                    // Owner lookup keyed on the group name just resolved; as in the WMI overload,
                    // its failures are logged and leave strOwner empty instead of propagating.
                    ownerKey = SMWmiQueries._wql_group_owner(this.strResGroup);

                    SMLogMgr.Log("Query ResGrpOwner: " + ownerKey);

                    owMOS = SmWmiConnection.GetSearcher(_scope_cluster, ownerKey);
                    mObjc = owMOS.Get();

                    ownerRel = new ManagementObject[1];
                    mObjc.CopyTo(ownerRel, 0);

                    ownerKey = ownerRel[0].Properties["GroupComponent"].Value as string;
                    strOwner = SMWmiQueries._Trim_OwnerNode(ownerKey);
                    SMLogMgr.Log("OwnerKey = " + ownerKey + "; Owner = " + strOwner);
                }
                catch (Exception _ex_)
                {
                    ex = _ex_;
                    strOwner = string.Empty;
                    SMLogMgr.Log("An Unexpected error occurred while retrieving the owner of the Resource: " +
                                strName +
                                ",Resource Group: " +
                                strResGroup);
                    SMLogMgr.Log("Error Details:" + ex.Message);
                }
                finally
                {
                    SMLogMgr.Log("Initializing the Owner Node information for the resource: [Completed]");
                }
            }


            }
            catch (Exception _ex_)
            {
                ex = _ex_;
                // SMExceptions pass through unchanged; any other exception also leaves the method.
                if (ex is SMException)
                    throw ex;

                smExn = new SMException(ex);
                smExn.Message = "An Unexpected error occurred while initializing the resource object with CIM Object."
                            + "\nDetails:" + ex.Message;
                throw ex;
            }
            finally
            {
                SMLogMgr.Log("SMBCCommonLib::SMClusterResource::Initialize - End");
            }
        }

		/// <summary>
		/// Reads from _props, the common properties gathered from WMI or ClusProp data; returns
		/// default(T) when the name is empty, missing, null-valued or of another type.
		/// </summary>
		public T GetProperty<T>(string strProperty)
		{
			T retVal = default(T);
			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::GetProperty - Begin");

				retVal = GetResProperty<T>(strProperty, false);
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::GetProperty - End");
			}
			return retVal;
		}

		public T GetPrivateProperty<T>(string strProperty)
		{
			T retVal = default(T);
			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::GetPrivateProperty - Begin");

				// Same lookup against _priv_props, which the Initialize*Res methods,
				// InitProperties and the conversion operators all share through these key names.
				retVal = GetResProperty<T>(strProperty, true);
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::GetPrivateProperty - End");
			}
			return retVal;
		}

		#region CASTS

		/// <summary>
		/// Builds a fresh SMNetNameResource from the shared fields and the five private keys stored
		/// by InitializeNetNameRes; each missing key becomes null or 0 rather than an error.
		/// </summary>
		public static explicit operator SMNetNameResource(SMClusterResource res)
		{
			SMNetNameResource netRes = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMNetNameResource ^ - Begin");

			netRes = new SMNetNameResource();
			netRes.strName = res.strName;
			netRes.strOwnerNode = res.strOwner;
			netRes.strResourceGroup = res.strResGroup;
			netRes.ResourceState = res.state;
			netRes.strStatus = res.strStatus;

			netRes.strNetName = res.GetPrivateProperty<string>("Name");
			netRes.strCreatingDC = res.GetPrivateProperty<string>("CreatingDC");
			netRes.RequireKerberos = res.GetPrivateProperty<uint>("RequireKerberos");
			netRes.RequireDNS = res.GetPrivateProperty<uint>("RequireDNS");
			netRes.RemapPipeNames = res.GetPrivateProperty<uint>("RemapPipeNames");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMNetNameResource ^ - End");
			return netRes;
		}

		/// <summary>
		/// Reads back the five keys that InitializeIPAddressRes stores; a missing or wrongly typed
		/// value becomes null or 0.
		/// </summary>
		public static explicit operator SMIPAddressResource(SMClusterResource res)
		{
			SMIPAddressResource ipRes = null;

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMIPAddressResource ^ - Begin");

			ipRes = new SMIPAddressResource();
			ipRes.strName = res.strName;
			ipRes.ResourceState = res.state;
			ipRes.strStatus = res.strStatus;

			ipRes.strIPAddress = res.GetPrivateProperty<string>("Address");
			ipRes.strNetwork = res.GetPrivateProperty<string>("Network");
			ipRes.strSubNetMask = res.GetPrivateProperty<string>("SubnetMask");
			ipRes.bOverrideAddressMatch = res.GetPrivateProperty<uint>("OverrideAddressMatch");
			ipRes.bEnableNetBIOS = res.GetPrivateProperty<uint>("EnableNetBIOS");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMIPAddressResource ^ - End");
			return ipRes;
		}

		/// <summary>
		/// Each operator from here on follows the same pattern: new target object, copy of the
		/// shared fields, then GetPrivateProperty for each type-specific key. A null res throws on
		/// the first field access.
		/// </summary>
		public static explicit operator SMExSystemAttendant(SMClusterResource res)
		{
			SMExSystemAttendant _res = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExSystemAttendant ^ - Begin");

			_res = new SMExSystemAttendant();
			_res.strName = res.strName;
			_res.strResourceGroup = res.strResGroup;
			_res.strOwnerNode = res.strOwner;
			_res.ResourceState = res.state;
			_res.strStatus = res.strStatus;

			_res.strNetworkName = res.GetPrivateProperty<string>("NetworkName");
			_res.nResourceBuild = res.GetPrivateProperty<uint>("ResourceBuild");
			_res.nResourceVersion = res.GetPrivateProperty<uint>("ResourceVersion");
		
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExSystemAttendant ^ - End");
			return _res;
		}

		public static explicit operator SMExMsgTranferAgent(SMClusterResource res)
		{
			SMExMsgTranferAgent _res = null;

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExMsgTranferAgent ^ - Begin");
			_res = new SMExMsgTranferAgent();
			_res.strName = res.strName;
			_res.strResourceGroup = res.strResGroup;
			_res.strOwnerNode = res.strOwner;
			_res.ResourceState = res.state;
			_res.strStatus = res.strStatus;

			// DestPath and NetworkName are read under the same keys InitializeMsgTransferAgentRes
			// wrote.
			_res.strDestPath = res.GetPrivateProperty<string>("DestPath");
			_res.strNetworkName = res.GetPrivateProperty<string>("NetworkName");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExMsgTranferAgent ^ - End");
			return _res;
		}

		public static explicit operator SMExInformationStore(SMClusterResource res)
		{
			SMExInformationStore _res = null;

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExInformationStore ^ - Begin");
			_res = new SMExInformationStore();
			_res.strName = res.strName;
			_res.strResourceGroup = res.strResGroup;
			_res.strOwnerNode = res.strOwner;
			_res.ResourceState = res.state;
			_res.strStatus = res.strStatus;

			_res.strDestPath = res.GetPrivateProperty<string>("DestPath");
			_res.strNetworkName = res.GetPrivateProperty<string>("NetworkName");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExInformationStore ^ - End");
			return _res;
		}

		/// <summary>
		/// The only operator whose log text names SMBCCommonLib for its target type; it reads just
		/// NetworkName.
		/// </summary>
		public static explicit operator SMExDatabase(SMClusterResource res)
		{
			SMExDatabase _res = null;

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCCommonLib::SMExDatabase ^ - Begin");
			_res = new SMExDatabase();
			_res.strName = res.strName;
			_res.strResourceGroup = res.strResGroup;
			_res.strOwnerNode = res.strOwner;
			_res.ResourceState = res.state;
			_res.strStatus = res.strStatus;

			_res.strNetworkName = res.GetPrivateProperty<string>("NetworkName");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCCommonLib::SMExDatabase ^ - End");
			return _res;

		}

		public static explicit operator SMExRoutingService(SMClusterResource res)
		{
			SMExRoutingService routRes = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExRoutingService ^ - Begin");

			routRes = new SMExRoutingService();
			routRes.strName = res.strName;
			routRes.strResourceGroup = res.strResGroup;
			routRes.strOwnerNode = res.strOwner;
			routRes.ResourceState = res.state;
			routRes.strStatus = res.strStatus;

			routRes.strNetworkName = res.GetPrivateProperty<string>("NetworkName");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExRoutingService ^ - End");
			return routRes;
		}

		public static explicit operator SMMSSearchServiceInstance(SMClusterResource res)
		{
			SMMSSearchServiceInstance searchHost = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMMSSearchServiceInstance ^ - Begin");

			searchHost = new SMMSSearchServiceInstance();
			searchHost.strName = res.strName;
			searchHost.strResourceGroup = res.strResGroup;
			searchHost.strOwnerNode = res.strOwner;
			searchHost.ResourceState = res.state;
			searchHost.strStatus = res.strStatus;

			// Reads the two application keys written by InitializeSearchInstRes.
			searchHost.strApplicationName = res.GetPrivateProperty<string>("ApplicationName");
			searchHost.strApplicationPath = res.GetPrivateProperty<string>("ApplicationPath");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMMSSearchServiceInstance ^ - End");
			return searchHost;
		}

		public static explicit operator SMExSMTPInstance(SMClusterResource res)
		{
			
			SMExSMTPInstance smtpRes = null;
			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExSMTPInstance ^ - Begin");

			smtpRes = new SMExSMTPInstance();
			smtpRes.strName = res.strName;
			smtpRes.strResourceGroup = res.strResGroup;
			smtpRes.strOwnerNode = res.strOwner;
			smtpRes.ResourceState = res.state;
			smtpRes.strStatus = res.strStatus;

			smtpRes.strNetworkName = res.GetPrivateProperty<string>("NetworkName");
			// ProtocolInstanceId must have been stored as a boxed uint; any other boxed numeric
			// type makes the cast fail and yields 0.
			smtpRes.nProtocolInstanceId = res.GetPrivateProperty<uint>("ProtocolInstanceId");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExSMTPInstance ^ - End");
			return smtpRes;
		}

		public static explicit operator SMExHttpInstance(SMClusterResource res)
		{
			SMExHttpInstance httpRes = null;

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExHttpInstance ^ - Begin");
			httpRes = new SMExHttpInstance();
			httpRes.strName = res.strName;
			httpRes.strResourceGroup = res.strResGroup;
			httpRes.strOwnerNode = res.strOwner;
			httpRes.ResourceState = res.state;
			httpRes.strStatus = res.strStatus;

			httpRes.strNetworkName = res.GetPrivateProperty<string>("NetworkName");
			httpRes.nProtocolInstanceId = res.GetPrivateProperty<uint>("ProtocolInstanceId");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExHttpInstance ^ - End");
			return httpRes;
		}

		public static explicit operator SMExPOP3Instance(SMClusterResource res)
		{
			SMExPOP3Instance pop3Res = null;

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExPOP3Instance ^ - Begin");

			pop3Res = new SMExPOP3Instance();
			pop3Res.strName = res.strName;
			pop3Res.strResourceGroup = res.strResGroup;
			pop3Res.strOwnerNode = res.strOwner;
			pop3Res.ResourceState = res.state;
			pop3Res.strStatus = res.strStatus;

			pop3Res.strNetworkName = res.GetPrivateProperty<string>("NetworkName");
			pop3Res.nProtocolInstanceId = res.GetPrivateProperty<uint>("ProtocolInstanceId");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExPOP3Instance ^ - End");
			return pop3Res;

		}

		public static explicit operator SMExIMAP4Instance(SMClusterResource res)
		{
			SMExIMAP4Instance imap4Inst = null;

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExIMAP4Instance ^ - Begin");
			imap4Inst = new SMExIMAP4Instance();

			imap4Inst.strName = res.strName;
			imap4Inst.strResourceGroup = res.strResGroup;
			imap4Inst.strOwnerNode = res.strOwner;
			imap4Inst.ResourceState = res.state;
			imap4Inst.strStatus = res.strStatus;

			imap4Inst.strNetworkName = res.GetPrivateProperty<string>("NetworkName");
			imap4Inst.nProtocolInstanceId = res.GetPrivateProperty<uint>("ProtocolInstanceId");

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::operator class SMBCInterfaces::SMExIMAP4Instance ^ - End");
			return imap4Inst;
		}

		/// <summary>
		/// Picks a conversion operator by comparing the lower-cased strType with each lower-cased
		/// SMResTypes constant; a null input or an unmatched type returns null, with a log line.
		/// </summary>
		public static SMResource _Convert(SMClusterResource res)
		{
			SMResource sRes;
			string resType = null;

			SMLogMgr.Log("SMBCCommonLib::SMClusterResource::_Convert - Begin");
			try
			{
				if (res == null)
				{
					SMLogMgr.Log("SMBCCommonLib::SMClusterResource::_Convert" +
								" - Invalid Input.Input Cluster Resource object is null/empty.");
					return null;
				}

				// strType is lower-cased once and each constant is lower-cased at comparison time,
				// so the match ignores case on both sides.
				resType = res.strType.ToLower();
				if (resType == SMResTypes._res_exsystemattendant.ToLower())
				{
					sRes = (SMExSystemAttendant)res;
				}
				else if (resType == SMResTypes._res_exstore.ToLower())
				{
					sRes = (SMExInformationStore)res;
				}
				else if (resType == SMResTypes._res_exmtagent.ToLower())
				{
					sRes = (SMExMsgTranferAgent)res;
				}
				else if (resType == SMResTypes._res_exroutingservice.ToLower())
				{
					sRes = (SMExRoutingService)res;
				}
				else if (resType == SMResTypes._res_exsearch.ToLower())
				{
					sRes = (SMMSSearchServiceInstance)res;
				}
				else if (resType == SMResTypes._res_exsmtpserver.ToLower())
				{
					sRes = (SMExSMTPInstance)res;
				}
				else if (resType == SMResTypes._res_exhttpserver.ToLower())
				{
					sRes = (SMExHttpInstance)res;
				}
				else if (resType == SMResTypes._res_expop3.ToLower())
				{
					sRes = (SMExPOP3Instance)res;
				}
				else if (resType == SMResTypes._res_eximap4.ToLower())
				{
					sRes = (SMExIMAP4Instance)res;
				}
				else
				{
					SMLogMgr.Log("SMBCCommonLib::SMClusterResource::_Convert - Invalid Input.Input Resource Type is invalid.");
					return null;
				}

				// The finally block still writes the End log line on this return and on both early
				// null returns.
				return sRes;
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::_Convert - End");
			}
			
		}
		#endregion

		/// <summary>
		/// Copies every WMI property into _props, remembers the value of PrivateProperties, then
		/// copies each property of that embedded object into _priv_props.
		/// </summary>
		public void InitProperties(PropertyDataCollection listProps)
		{
			PropertyData pD;
			object value = null;

			ManagementBaseObject mbo;
			PropertyDataCollection mbProps;

			PropertyData pDD;
			SMCIMProperty pPD;
			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitProperties - Begin");

				// A null collection leaves both dictionaries untouched.
				if (listProps == null)
				{
					SMLogMgr.Log("Input PropertyDataCollection is null/empty.");
					return;
				}

				value = null;
				foreach (PropertyData _pD in listProps)
				{
					pD = _pD;
                    // Every property, PrivateProperties included, goes into _props; Add throws if
                    // the dictionary already holds the name, ignoring case.
                    pPD = new SMCIMProperty(pD.Name, pD.Value, pD.Type);
                    _props.Add(pD.Name, pPD);

                    // The embedded object is only recorded here and unpacked after the loop, once
                    // all common properties are stored.
                    if (pD.Name.ToLower() == "PrivateProperties".ToLower())
                    {
                        value = pD.Value;
                    }
                }

				// Each early return below leaves _props filled and _priv_props empty, so private
				// lookups then return default values.
				if (value == null)
				{
					SMLogMgr.Log("Error: Could not find the 'PrivateProperties' property of the Cluster Resource.");
					return;
				}

				// PrivateProperties is a WMI embedded object, surfaced by System.Management as a
				// ManagementBaseObject.
				mbo = value as ManagementBaseObject;
				if (mbo == null)
				{
					SMLogMgr.Log("Error: Failed to cast 'PrivateProperties' property to 'ManagementBaseObject' type.");
					return;
				}

				mbProps = mbo.Properties;
				if (mbProps == null || mbProps.Count <= 0)
				{
					SMLogMgr.Log("Cluster Resource's 'PrivateProperties' is null/empty.");
					return;
				}

				foreach (PropertyData _pDD in mbProps)
				{
					pDD = _pDD;
					pPD = new SMCIMProperty(pDD.Name, pDD.Value, pDD.Type);
					// Private properties keep their WMI names and CIM types, which
					// _wql_checkexistence later uses to decide on quoting.
					_priv_props.Add(pDD.Name, pPD);
				}
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::InitProperties - End");
			}
		}

		/// <summary>
		/// Starts from a name-and-type filter and appends one PrivateProperties condition for each
		/// listed name found in _priv_props. For example, with name R1, type T, and list
		/// ["NetworkName", "ProtocolInstanceId"] holding "n1" and 2, the result ends in: AND
		/// PrivateProperties.NetworkName = "n1" AND PrivateProperties.ProtocolInstanceId = 2.
		/// </summary>
		public static string _wql_checkexistence(SMClusterResource res, List<string> lstProps)
		{
			SMCIMProperty pPropVal;
			bool bResult;
			string compWQL = null;

			string tempStrVal;
			string tempUintVal;
			string strProp = null;
			pPropVal = null;
			tempUintVal = null;
			tempStrVal = null;

			compWQL = string.Empty;
			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::_wql_checkexistence - Begin");

                // Name and type are escaped because they are placed inside double-quoted WQL
                // string literals.
                compWQL = string.Format("SELECT * FROM MSCLUSTER_RESOURCE WHERE Name = \"{0}\" AND Type = \"{1}\"",
                                        EscapeWql(res.strName), EscapeWql(res.strType));

				// With no list, only the name-and-type query is returned.
				if (lstProps == null || lstProps.Count <= 0)
				{
					SMLogMgr.Log("Properties for the WMI Query 'WHERE' clause is not specified.");
					return compWQL;
				}

				SMLogMgr.Log("Generating the WMI Query based on the input properties.");
				foreach (string _strProp in lstProps)
				{
					strProp = _strProp;

					pPropVal = null;
					// The lookup ignores case, and the clause uses the stored property's Name
					// rather than the list entry, so "networkname" in the list produces
					// PrivateProperties.NetworkName.
					bResult = res._priv_props.TryGetValue(strProp, out pPropVal);
					// Names not present in _priv_props are skipped without a log line.
					if (!bResult)
						continue;
					if (pPropVal.CIMType == CimType.String)
					{
						// String values are converted, escaped and quoted.
						tempStrVal = string.Format(" AND PrivateProperties.{0} = \"{1}\"", pPropVal.Name, EscapeWql(Convert.ToString(pPropVal.Value)));
						compWQL += tempStrVal;
					}
					else if (pPropVal.CIMType == CimType.UInt32 ||
							pPropVal.CIMType == CimType.UInt16 ||
							pPropVal.CIMType == CimType.UInt64 ||
							pPropVal.CIMType == CimType.UInt8)
					{
						// Unsigned integer values are written unquoted using their default
						// formatting; other CIM types are logged and left out of the query.
						tempUintVal = string.Format(" AND PrivateProperties.{0} = {1}", pPropVal.Name, pPropVal.Value);
						compWQL += tempUintVal;
					}
					else
					{
						SMLogMgr.Log("Error: Unsupported Property specified for WQL formation.WQL: " + compWQL);
						continue;
					}
				}


				return compWQL;
			}
			finally
			{
				// Logs the final query on every exit path, including the early return above.
				SMLogMgr.Log(compWQL);

				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::_wql_checkexistence - End");
			}
			
		}

		/// <summary>
		/// Escapes a value for a double-quoted WQL literal. Backslashes are doubled before quotes
		/// are escaped so the added escape characters are not doubled again: a"b\c becomes a\"b\\c,
		/// whereas the reverse order would give a\\"b\\c. Null passes through as null.
		/// </summary>
		private static string EscapeWql(string value)
		{
			if (value == null)
				return value;
			return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		public static string GetDiskNameFromResourceName(string diskResName)
		{
			string retVal = null;
			// Drops the first five characters: "abcdeXYZ" gives "XYZ". An input shorter than five
			// characters throws ArgumentOutOfRangeException, and null throws
			// NullReferenceException.
			retVal = diskResName.Remove(0, 5);
			return retVal;
		}

		public static string GetDbNameFromResourceName(string dbResName)
		{
			string[] dbInfo = null;
			char[] separators = new char[3] { '/', '(', ')' };
			string dbName = null;
            // Splits on '/', '(' and ')'. For example, "SRV/ Store A (x)" gives ["SRV", " Store A
            // ", "x", ""], and the second part trimmed, "Store A", is returned.
            dbInfo = dbResName.Split(separators);
			// Fewer than three parts, as with "a/b", returns empty rather than throwing; a null
			// input still throws on Split.
			if (dbInfo.Length < 3)
			{
                return string.Empty;
			}
			else
			{
				string dbServer = null;
				string _dbName = null;
				string edbPath = null;
				dbServer = dbInfo[0];
				// Only the trimmed second part becomes the result; the first and third parts are
				// assigned but not returned.
				_dbName = dbInfo[1].Trim();
				edbPath = dbInfo[2];

				dbName = _dbName;
                return dbName;
			}
			
		}

		private T GetResProperty<T>(string strProperty, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bPrivate)
		{
			bool bFound;
			T retVal = default(T);
			SMCIMProperty propVal;

			try
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::GetResProperty - Begin");

				// An empty or null name returns default(T): null for reference types, 0 for
				// numbers.
				if (string.IsNullOrEmpty(strProperty))
				{
					SMLogMgr.Log("Invalid Input: Property Name is null/empty.");
					return retVal;
				}

				propVal = null;
				bFound = false;
				if (bPrivate)
				{
					// bPrivate picks the dictionary: true for _priv_props, false for _props. Both
					// ignore case.
					bFound = _priv_props.TryGetValue(strProperty, out propVal);
				}
				else
				{
					bFound = _props.TryGetValue(strProperty, out propVal);
				}

				// A missing key, a null entry and a stored null value all give default(T).
				if (!bFound || propVal == null || propVal.Value == null)
				{
					SMLogMgr.Log("Property look up failed: [" + strProperty + "].The property/property value could be null/empty.");
					return retVal;
				}

				try
				{
					// For value types this is an unboxing cast, which needs the boxed type to
					// match T exactly: a value boxed as uint read as int throws here and the
					// method returns 0 instead.
					retVal = (T)propVal.Value;
					return retVal;
				}
				catch (System.Exception)
				{
					SMLogMgr.Log("Error: Failed to cast the property value to the specified type");
					return default(T);
				}
			}
			finally
			{
				SMLogMgr.Log("SMBCCommonLib::SMClusterResource::GetResProperty - End");
			}
		}
	}
}
