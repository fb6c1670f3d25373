using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;


namespace SDDRInterfaces {
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum FileSystemType {
		
		ntfs,
		
		jfs,
		
		jfs2,
		
		vxfs,
		
		ext3,
		
		ufs,
		
		other,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum InitiatorType {
		
		iscsi,
		
		fcp,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum InputOptionsInputType {
		
		DiskGroup,
		
		LogicalVolume,
		
		HostVolume,
		
		LunPath,
		
		FileSystem,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum LogicalVolumeTypeVolumeManagerName {
		
		vxvm,
		
		lvm,
		
		other,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum PartitionStyle {
		
		MBR,
		
		GPT,
		
		RAW,
		
		UNKNOWN,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum RaidType {
		
		raid_0,
		
		raid_1,
		
		raid_0_1,
		
		raid_1_0,
		
		raid_4,
		
		raid_Other,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum ResourceType {
		
		SDBaseDevice,
		
		SDHostCluster,
		
		SDHost,
		
		SDProductInfo,
		
		SDDiskGroup,
		
		SDHostVolume,
		
		SDFileSystem,
		
		SDInitiatorPort,
		
		SDTargetPort,
		
		SDFile,
		
		SDDirectory,
		
		SDStorageSnapshot,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum SDBaseDeviceProtocol {
		
		iscsi,
		
		fcp,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum SDClusterGroupState {
		
		Online,
		
		Offline,
		
		Pending,
		
		Failed,
		
		Unknown,
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
	[GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum SDClusterResourceAttributesState {
		
		Online,
		
		Offline,
		
		Pendng,
		
		Failed,
		
		Unknown,
	}
}
