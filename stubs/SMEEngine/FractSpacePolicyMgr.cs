// Stand-in for the native server engine's fractional-space-reservation policy manager
// (FractSpacePolicyMgr). It keeps the storage layout read from the engine's data file, the
// default and per-volume policies that clients set (saved under FractSpaceData in the engine's
// state folder), and whether monitoring is enabled. Operations return HRESULTs like the native one.
using System;
using System.Collections.Generic;
using System.IO;
using GaldaLor.SnapManager.FSRServices;
using Microsoft.Win32;

public class FractSpacePolicyMgr
{
    public const int S_OK = 0;
    public const int E_FAIL = unchecked((int)0x80004005);
    public const int E_INVALIDARG = unchecked((int)0x80070057);
    /// <summary>Returned by policy calls made before Initialize has completed.</summary>
    public const int E_NOT_INITIALIZED = unchecked((int)0x80070015);   // HRESULT_FROM_WIN32(ERROR_NOT_READY)

    const string SettingsKey = "SYSTEM\\CurrentControlSet\\Services\\SnapManagerService\\Settings";
    const string MonitoringValue = "EnableFsrMonitoring";

    static readonly object instanceLock = new object();
    static FractSpacePolicyMgr instance;

    readonly object stateLock = new object();
    FractSpacePolicySettings settings;
    bool initialized;

    /// <summary>
    /// The one policy manager of the server process.
    /// </summary>
    public static FractSpacePolicyMgr GetInstance()
    {
        lock (instanceLock)
        {
            if (instance == null)
                instance = new FractSpacePolicyMgr();
            return instance;
        }
    }

    public static string PoliciesFilePath
    {
        get { return Path.Combine(Path.Combine(SMEEngineData.StateDirectory, "FractSpaceData"), "FractSpacePolicies.xml"); }
    }

    /// <summary>
    /// (Re)reads the storage layout, lays the saved policies over it and reads the monitoring switch.
    /// </summary>
    public int Initialize()
    {
        FractSpacePolicySettings layout;
        try
        {
            SMEEngineData data = SMEEngineData.Load();
            layout = data.FractSpace ?? new FractSpacePolicySettings();
            if (File.Exists(PoliciesFilePath))
                ApplyPolicies(layout, SMEEngineData.LoadXml<FractSpacePolicySettings>(PoliciesFilePath));
        }
        catch (Exception)
        {
            return E_FAIL;
        }
        if (layout.DefaultPolicies == null)
            layout.DefaultPolicies = NewDefaultPolicies();
        FillCounts(layout);

        lock (stateLock)
        {
            settings = layout;
            initialized = true;
        }
        return S_OK;
    }

    public bool IsInitialized()
    {
        lock (stateLock)
        {
            return initialized;
        }
    }

    /// <summary>
    /// A copy of the layout with its default and per-volume policies.
    /// </summary>
    public int GetPolicies(out FractSpacePolicySettings policies)
    {
        policies = null;
        lock (stateLock)
        {
            if (!initialized)
                return E_NOT_INITIALIZED;
            policies = SMEEngineData.Copy(settings);
        }
        return S_OK;
    }

    /// <summary>
    /// Takes the default policies and the policies of each known filer volume from the given
    /// settings and keeps them; volumes the engine does not know are left out.
    /// </summary>
    public int SetPolicies(FractSpacePolicySettings policies)
    {
        if (policies == null)
            return E_INVALIDARG;
        lock (stateLock)
        {
            if (!initialized)
                return E_NOT_INITIALIZED;
            FractSpacePolicySettings updated = SMEEngineData.Copy(settings);
            ApplyPolicies(updated, SMEEngineData.Copy(policies));
            try
            {
                SMEEngineData.SaveXml(PoliciesFilePath, updated);
            }
            catch (Exception)
            {
                return E_FAIL;
            }
            settings = updated;
        }
        return S_OK;
    }

    /// <summary>
    /// Switches monitoring of the volumes' fractional reserve on or off; the switch is kept in
    /// the service's settings.
    /// </summary>
    public int EnableMonitoring(bool enable)
    {
        lock (stateLock)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsKey))
                {
                    key.SetValue(MonitoringValue, enable ? 1 : 0, RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            {
            }
        }
        return S_OK;
    }

    static FractSpacePolicies NewDefaultPolicies()
    {
        FractSpacePolicies policies = new FractSpacePolicies();
        policies.PolicyDeleteBackups = new PolicyDeleteBackups();
        policies.PolicyDisableDatabases = new PolicyDisableDatabases();
        policies.PolicyVolumeAutoGrow = new PolicyVolumeAutoGrow();
        return policies;
    }

    static void ApplyPolicies(FractSpacePolicySettings target, FractSpacePolicySettings source)
    {
        if (source == null)
            return;
        if (source.DefaultPolicies != null)
            target.DefaultPolicies = source.DefaultPolicies;
        if (source.Filers == null || target.Filers == null)
            return;
        foreach (FilerPolicy sourceFiler in source.Filers)
        {
            FilerPolicy filer = sourceFiler == null ? null : Array.Find(target.Filers,
                f => f != null && String.Equals(f.FilerName, sourceFiler.FilerName, StringComparison.OrdinalIgnoreCase));
            if (filer == null || filer.Volumes == null || sourceFiler.Volumes == null)
                continue;
            foreach (VolumePolicy sourceVolume in sourceFiler.Volumes)
            {
                VolumePolicy volume = sourceVolume == null ? null : Array.Find(filer.Volumes,
                    v => v != null && String.Equals(v.VolumeName, sourceVolume.VolumeName, StringComparison.OrdinalIgnoreCase));
                if (volume != null && sourceVolume.Policies != null)
                    volume.Policies = sourceVolume.Policies;
            }
        }
    }

    // The counts travel beside the arrays; keep them equal to the array lengths.
    static void FillCounts(FractSpacePolicySettings settings)
    {
        settings.cFilers = settings.Filers == null ? 0 : settings.Filers.Length;
        if (settings.Filers == null)
            return;
        foreach (FilerPolicy filer in settings.Filers)
        {
            if (filer == null)
                continue;
            filer.cVolumes = filer.Volumes == null ? 0 : filer.Volumes.Length;
            if (filer.Volumes == null)
                continue;
            foreach (VolumePolicy volume in filer.Volumes)
            {
                if (volume == null)
                    continue;
                volume.cLuns = volume.Luns == null ? 0 : volume.Luns.Length;
                if (volume.Luns == null)
                    continue;
                foreach (LunPolicy lun in volume.Luns)
                {
                    if (lun != null)
                        lun.cMountPoints = lun.MountPoints == null ? 0 : lun.MountPoints.Length;
                }
            }
        }
    }
}
