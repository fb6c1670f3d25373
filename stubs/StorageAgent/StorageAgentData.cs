// Stand-in for the storage agent's web services: the storage state the agent keeps (volumes and
// their snapshots, SnapMirror relationships and their states, LUNs and where they are connected,
// the hosts and their initiators),
// read at start from a small XML data file (StorageAgentData.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BralaDor;

namespace StorageAgent
{
    [XmlRoot("StorageAgentData")]
    public class StorageAgentData
    {
        [XmlElement("Volume")]
        public List<AgentVolume> Volumes = new List<AgentVolume>();

        [XmlElement("Mirror")]
        public List<AgentMirror> Mirrors = new List<AgentMirror>();

        [XmlElement("Lun")]
        public List<AgentLun> Luns = new List<AgentLun>();

        [XmlElement("Host")]
        public List<AgentHost> Hosts = new List<AgentHost>();

        public static StorageAgentData Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (StorageAgentData)new XmlSerializer(typeof(StorageAgentData)).Deserialize(stream);
            }
        }

        public static string Key(StorageVolume volume)
        {
            return volume == null ? string.Empty : volume.StorageSystemName + ":" + volume.StorageVolumeName;
        }

        public static StorageVolume ToStorageVolume(string key)
        {
            string[] parts = key.Split(new char[] { ':' }, 2);
            StorageVolume volume = new StorageVolume();
            volume.StorageSystemName = parts[0];
            volume.StorageVolumeName = parts.Length > 1 ? parts[1] : string.Empty;
            return volume;
        }

        public AgentVolume FindVolume(string system, string name)
        {
            return Volumes.Find(v => Same(v.System, system) && Same(v.Name, name));
        }

        public AgentMirror FindMirror(SnapMirrorRelationship relationship)
        {
            if (relationship == null)
                return null;
            string source = Key(relationship.SourceStorageLocation);
            string destination = Key(relationship.DestinationStorageLocation);
            return Mirrors.Find(m => Same(m.Source, source) && Same(m.Destination, destination));
        }

        public AgentLun FindLun(string system, string path)
        {
            return Luns.Find(l => Same(l.System, system) && Same(l.Path, path));
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class AgentVolume
    {
        [XmlAttribute] public string System;
        [XmlAttribute] public string Name;
        /// <summary>Snapshot names of the volume, separated by spaces.</summary>
        [XmlAttribute] public string Snapshots = string.Empty;
        /// <summary>Snapshot the volume was last restored from (empty if none).</summary>
        [XmlAttribute] public string RestoredFrom = string.Empty;

        public bool HasSnapshot(string name)
        {
            return Array.Exists(Snapshots.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), s => StorageAgentData.Same(s, name));
        }
    }

    public class AgentMirror
    {
        /// <summary>"system:volume" of each end.</summary>
        [XmlAttribute] public string Source;
        [XmlAttribute] public string Destination;
        [XmlAttribute] public SnapMirrorState State = SnapMirrorState.snapmirrored;
        [XmlAttribute] public SnapMirrorStatus Status = SnapMirrorStatus.Idle;
        [XmlAttribute] public int Lag;
        [XmlAttribute] public string BaseSnapshot = string.Empty;
    }

    public class AgentLun
    {
        [XmlAttribute] public string System;
        [XmlAttribute] public string Path;
        /// <summary>Mount point on the host it is connected to; empty when not connected.</summary>
        [XmlAttribute] public string MountPoint = string.Empty;
        [XmlAttribute] public string Host = string.Empty;
        /// <summary>Initiators it is connected to (mapping names, separated by spaces).</summary>
        [XmlAttribute] public string Initiator = string.Empty;
    }

    public class AgentHost
    {
        /// <summary>Host name; localhost is the machine the agent runs on.</summary>
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Initiator;
        [XmlAttribute] public InitiatorType Type = InitiatorType.iscsi;
    }
}
