// Stand-in for the native server engine: the state the engine starts from, read from a small data
// file (app setting "SMEEngineDataFile", default SMEEngineData.xml beside this assembly), and the
// folder where the engine keeps what operations change.
using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;
using GaldaLor.SnapManager.FSRServices;

[XmlRoot("SMEEngineData")]
public class SMEEngineData
{
    /// <summary>
    /// Storage layout seen by fractional-space reservation (filers, volumes, LUNs, mount points)
    /// with the volumes' reserve figures and the default policies.
    /// </summary>
    public FractSpacePolicySettings FractSpace;

    /// <summary>
    /// The mail server's layout the engine reports: storage groups, their databases, log and
    /// SnapInfo paths, the servers holding a copy of each (rgHost) and the state of this server's
    /// passive copy (eReplicaStatus) (an empty server name means this machine).
    /// </summary>
    public GaldaLor.SnapManager.SMEServices.SmeExchangeInfo Exchange;

    /// <summary>
    /// The protection policies the protection-policy manager (an outside server) offers for datasets.
    /// </summary>
    public GaldaLor.SnapManager.SMEServices.SmeDataSetPolicyList DataSetPolicies;

    /// <summary>
    /// The disks (LUNs) the engine sees on the server.
    /// </summary>
    public GaldaLor.SnapManager.SMEServices.SmeLunList Luns;

    public static string DataFilePath
    {
        get
        {
            string path = null;
            try
            {
                path = ConfigurationManager.AppSettings["SMEEngineDataFile"];
            }
            catch (ConfigurationErrorsException)
            {
            }
            if (String.IsNullOrEmpty(path))
                path = Path.Combine(EngineDirectory, "SMEEngineData.xml");
            return path;
        }
    }

    /// <summary>
    /// Folder of the engine's kept state (app setting "SMEEngineStateDir", default the data file's folder).
    /// </summary>
    public static string StateDirectory
    {
        get
        {
            string dir = null;
            try
            {
                dir = ConfigurationManager.AppSettings["SMEEngineStateDir"];
            }
            catch (ConfigurationErrorsException)
            {
            }
            if (String.IsNullOrEmpty(dir))
                dir = Path.GetDirectoryName(Path.GetFullPath(DataFilePath));
            return dir;
        }
    }

    static string EngineDirectory
    {
        get { return Path.GetDirectoryName(typeof(SMEEngineData).Assembly.Location); }
    }

    /// <summary>
    /// Reads the data file; a missing file gives empty state.
    /// </summary>
    public static SMEEngineData Load()
    {
        string path = DataFilePath;
        if (!File.Exists(path))
            return new SMEEngineData();
        return LoadXml<SMEEngineData>(path);
    }

    public static T LoadXml<T>(string path) where T : class
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (FileStream stream = File.OpenRead(path))
        {
            return (T)serializer.Deserialize(stream);
        }
    }

    public static void SaveXml<T>(string path, T value)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        string temp = path + ".tmp";
        using (FileStream stream = File.Create(temp))
        {
            serializer.Serialize(stream, value);
        }
        if (File.Exists(path))
            File.Delete(path);
        File.Move(temp, path);
    }

    /// <summary>
    /// Deep copy through the same XML form, so callers never share the engine's objects.
    /// </summary>
    public static T Copy<T>(T value) where T : class
    {
        if (value == null)
            return null;
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream())
        {
            serializer.Serialize(stream, value);
            stream.Position = 0;
            return (T)serializer.Deserialize(stream);
        }
    }
}
