/*
 * Keeps the application's settings as values under a per-user registry key, with an in-memory
 * table of defaults that supplies both the fallback value and the expected type when a value is
 * not stored. One instance is built when the class is first used. Its constructor fills the
 * defaults, runs migration from an older registry location, opens the key for reading and writing,
 * and makes sure an id exists. Each typed get and set pair goes through one writer, which picks
 * the registry value kind from the runtime type, and one reader, which turns stored DWORDs back
 * into booleans.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

internal sealed class Settings {
    /// <summary>
    /// Opened once in the constructor and kept open for the life of the instance, shared by
    /// SetValue, GetValue and FlushSettings.
    /// </summary>
    private RegistryKey registryKey;

    /// <summary>
    /// Every key passed to GetValue must have an entry here, or the indexer throws
    /// KeyNotFoundException; the type of the entry also decides whether a stored DWORD is read back
    /// as a bool.
    /// </summary>
    private readonly IDictionary<string, object> defaultValues = new Dictionary<string, object>();

    private Settings() {
        defaultValues["UUID"] = "";
        defaultValues["EnablePortForwarding"] = false;
        defaultValues["EnableDiscovery"] = false;
        defaultValues["Port"] = 32700;
        defaultValues["AutoStart"] = true;
        defaultValues["MinimizeOnStartup"] = false;
        defaultValues["EventGhostPort"] = 1024;
        defaultValues["EventGhostPassword"] = "";
        defaultValues["EnableEventGhostCheck"] = false;
        defaultValues["RemoteQuality"] = 3;
        defaultValues["Password"] = "";
        defaultValues["HideConnectNotifications"] = false;
        
        defaultValues["PushLock"] = false;
        defaultValues["PushPowerOff"] = false;
        defaultValues["PushPowerOn"] = true;
        defaultValues["PushRestart"] = false;
        defaultValues["PushSleep"] = false;
        defaultValues["PushUnlock"] = true;

        // Stored as a long so that SetValue writes it as a QWORD and the cast in GetLastReported
        // succeeds; GetLastReported reads it as a UTC file time.
        defaultValues["LastReported"] = (long) 100;

        defaultValues["IsFirstRun"] = true;

        defaultValues["EnableNotifications"] = false;

        defaultValues["TurboMode"] = false;
        defaultValues["AllowZoom"] = false;

        // Must run before the key is opened below, because MigrateSettings copies the old id only
        // when the new key does not exist yet; creating the key first would make it skip the copy.
        MigrateSettings();

        registryKey = Registry.CurrentUser.CreateSubKey("Software\\Remote HD\\RemoteHelper", RegistryKeyPermissionCheck.ReadWriteSubTree);

        // A missing value reads as the empty default, so the constructor stores a fresh GUID
        // whenever no id, or an empty one, is present.
        if (string.IsNullOrEmpty(GetUuid())) {
            SetValue("UUID", Guid.NewGuid().ToString());
        }
    }

    /// <summary>
    /// Built by the static initializer, so construction and migration have finished before the
    /// first GetInstance call returns.
    /// </summary>
    private static Settings Instance = new Settings();
    public static Settings GetInstance() {
        return Instance;
    }


    /// <summary>
    /// Migrates the registry settings from the older versions
    /// </summary>
    private static void MigrateSettings() {
        // Opened read-only; null means the new key does not exist yet, and only in that case is
        // anything migrated.
        RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Remote HD\\RemoteHelper");

        if (registryKey == null) {
            registryKey = Registry.CurrentUser.CreateSubKey("Software\\Remote HD\\RemoteHelper", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey OldRegistryKey = Registry.CurrentUser.OpenSubKey("Software\\RemoteJr\\RemoteHelper");

            if (OldRegistryKey != null) {
                // The old id is read under the lowercase name "uuid" and written as "UUID". If the
                // old key has no such value, an empty id is written, which the constructor replaces
                // with a fresh GUID.
                registryKey.SetValue("UUID", OldRegistryKey.GetValue("uuid", ""));
                OldRegistryKey.Close();
                // Delete the previous sub tree
                try {
                    // Passing false means a missing tree does not throw, and any other exception
                    // is ignored so that construction carries on.
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\RemoteJr", false);
                } catch (Exception) {
                }
            } else {
                // Fallback to the machine-wide location, which is only read, never deleted.
                RegistryKey OldRegistryKeyLM = Registry.LocalMachine.OpenSubKey("Software\\RemoteJr\\RemoteHelper");

                if (OldRegistryKeyLM != null) {
                    registryKey.SetValue("UUID", OldRegistryKeyLM.GetValue("uuid", ""));
                    OldRegistryKeyLM.Close();
                }
            }
        }
        // Closes the handle from either branch; the constructor opens its own handle afterwards.
        registryKey.Close();
    }


    public void FlushSettings() {
        // Writes pending changes to disk now instead of leaving the timing to the system.
        registryKey.Flush();
    }

    /// <summary>
    /// Generic method that set's a registry value
    /// </summary>
    private void SetValue(string key, object value) {
        if (value == null) {
            // Deletes the value, with false meaning no exception if it is absent, so the next read
            // returns the default from the table.
            registryKey.DeleteValue(key, false);
        } else if (value.GetType() == typeof(bool)) {
            // GetValue relies on this 1/0 encoding, because it compares the stored int with 1.
            registryKey.SetValue(key, ((bool) value) ? 1 : 0, RegistryValueKind.DWord);
        } else if (value.GetType() == typeof(short) || value.GetType() == typeof(int)) {
            registryKey.SetValue(key, value, RegistryValueKind.DWord);
        } else if (value.GetType() == typeof(long)) {
            // Keeps long values as QWORD so they read back as long, which GetLastReported casts
            // directly.
            registryKey.SetValue(key, value, RegistryValueKind.QWord);
        } else {
            // Any other type, such as string, is written as a string value.
            registryKey.SetValue(key, value, RegistryValueKind.String);
        }
    }

    /// <summary>
    /// Generic method that get's a registry value
    /// </summary>
    private object GetValue(string key) {
        object defaultValue = defaultValues[key];

        if (registryKey.GetValue(key, null) != null) {
            if (defaultValue != null) {
                if (defaultValue.GetType() == typeof(bool)) {
                    // Casts the stored value to int, so a bool setting stored as a non-DWORD
                    // throws InvalidCastException; stored 0 gives false, and any value other than
                    // 1 also gives false.
                    return (int) registryKey.GetValue(key, defaultValue) == 1;
                } else {
                    return registryKey.GetValue(key, defaultValue);
                }
            } else {
                return registryKey.GetValue(key, defaultValue);
            }
        } else {
            // A missing value returns the table default, for example 32700 for Port.
            return registryKey.GetValue(key, defaultValue);
        }
    }

    public string GetUuid() {
        return (string) GetValue("UUID");
    }

    public bool GetEnablePortForwarding() {
        return (bool) GetValue("EnablePortForwarding");
    }

    public void SetEnablePortForwarding(bool value) {
        SetValue("EnablePortForwarding", value);
    }

    public bool GetTurboMode() {
        return (bool) GetValue("TurboMode");
    }

    public void SetTurboMode(bool value) {
        SetValue("TurboMode", value);
    }

    public bool GetAllowZoom() {
        return (bool) GetValue("AllowZoom");
    }

    public void SetAllowZoom(bool value) {
        SetValue("AllowZoom", value);
    }

    public bool GetIsFirstRun() {
        return (bool) GetValue("IsFirstRun");
    }

    public void SetIsFirstRun(bool value) {
        SetValue("IsFirstRun", value);
    }

    public bool GetEnableNotifications() {
        return (bool) GetValue("EnableNotifications");
    }

    public void SetEnableNotifications(bool value) {
        SetValue("EnableNotifications", value);
    }

    public DateTime GetLastReported() {
        // Reverses SetLastReported, which stores ToFileTimeUtc, so the pair round-trips in UTC.
        return DateTime.FromFileTimeUtc((long) GetValue("LastReported"));
    }

    public void SetLastReported(DateTime value) {
        SetValue("LastReported", value.ToFileTimeUtc());
    }

    public bool GetEnableDiscovery() {
        return (bool) GetValue("EnableDiscovery");
    }

    public void SetEnableDiscovery(bool value) {
        SetValue("EnableDiscovery", value);
    }

    public int GetPort() {
        // The cast works because an int written as a DWORD reads back as an int.
        return (int) GetValue("Port");
    }

    public void SetPort(int value) {
        // No range check is made here; any int is stored.
        SetValue("Port", value);
    }

    public bool GetAutoStart() {
        return (bool) GetValue("AutoStart");
    }

    public void SetAutoStart(bool value) {
        SetValue("AutoStart", value);
    }

    public bool GetMinimizeOnStartup() {
        return (bool) GetValue("MinimizeOnStartup");
    }

    public void SetMinimizeOnStartup(bool value) {
        SetValue("MinimizeOnStartup", value);
    }

    public int GetEventGhostPort() {
        return (int) GetValue("EventGhostPort");
    }

    public void SetEventGhostPort(int value) {
        SetValue("EventGhostPort", value);
    }

    public string GetEventGhostPassword() {
        return (string) GetValue("EventGhostPassword");
    }

    public void SetEventGhostPassword(string value) {
        // Passing null deletes the value, after which GetEventGhostPassword returns the empty
        // default.
        SetValue("EventGhostPassword", value);
    }

    public bool GetEnableEventGhostCheck() {
        return (bool) GetValue("EnableEventGhostCheck");
    }

    public void SetEnableEventGhostCheck(bool value) {
        SetValue("EnableEventGhostCheck", value);
    }

    public int GetRemoteQuality() {
        return (int) GetValue("RemoteQuality");
    }

    public void SetRemoteQuality(int value) {
        SetValue("RemoteQuality", value);
    }


    public string GetPassword() {
        return (string) GetValue("Password");
    }

    public void SetPassword(string value) {
        SetValue("Password", value);
    }


    public bool GetHideConnectNotifications() {
        return (bool) GetValue("HideConnectNotifications");
    }

    public void SetHideConnectNotifications(bool value) {
        SetValue("HideConnectNotifications", value);
    }


    /// <summary>
    /// PushPowerOn and PushUnlock default to true, while the other push settings default to false,
    /// so a missing value reads as on only for these two.
    /// </summary>
    public bool GetPushPowerOn() {
        return (bool) GetValue("PushPowerOn");
    }

    public void SetPushPowerOn(bool value) {
        SetValue("PushPowerOn", value);
    }


    public bool GetPushPowerOff() {
        return (bool) GetValue("PushPowerOff");
    }

    public void SetPushPowerOff(bool value) {
        SetValue("PushPowerOff", value);
    }



    public bool GetPushRestart() {
        return (bool) GetValue("PushRestart");
    }

    public void SetPushRestart(bool value) {
        SetValue("PushRestart", value);
    }

    public bool GetPushSleep() {
        return (bool) GetValue("PushSleep");
    }

    public void SetPushSleep(bool value) {
        SetValue("PushSleep", value);
    }


    public bool GetPushLock() {
        return (bool) GetValue("PushLock");
    }

    public void SetPushLock(bool value) {
        SetValue("PushLock", value);
    }


    public bool GetPushUnlock() {
        return (bool) GetValue("PushUnlock");
    }

    public void SetPushUnlock(bool value) {
        SetValue("PushUnlock", value);
    }
}
