/*
 * Keeps a key/value Hashtable saved as JSON in a file under the persistent data path, plus a
 * second copy written through Utils.CreateLocalFile(".DalviNor", "Data"). The constructor builds
 * the file names and calls Load. If that second copy is empty, Load migrates from a legacy binary
 * file. Otherwise it accepts the save file only when its text equals the copy, and on a mismatch
 * it reports the event and deletes the data. Every Save(key, val) and Remove rewrites both copies.
 * Failures are not thrown to callers; they are reported as eSaveManagerEvent telemetry through
 * AlraRa.LogDebug.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

using Hashtable = System.Collections.Hashtable;
using TelraTia.JsonUtilities;

public class EncryptedSaveFile
{
    private static readonly string PERSISTENT_DATA_PATH = Application.persistentDataPath;
    private static readonly string DEVICE_UNIQUE_IDENTIFIER = SystemInfo.deviceUniqueIdentifier;

    /// <summary>
    /// SendTelemetry sends these names as the "eventType" parameter.
    /// </summary>
    public enum eSaveManagerEvent
    {
        MISMATCHED_HASH,
        MISMATCHED_LEGACY_HASH,
        HASH_WRITE_EXCEPTION,
        SAVE_FILE_WRITE_EXCEPTION,
        HASH_READ_EXCEPTION,
        SAVE_FILE_READ_EXCEPTION,
        MODULE_UPDATE_SUCCESS,
        MODULE_UPDATE_FAILURE,
        LEGACY_LOADING_FAILURE
    }

    private const string FILE_PATH = "AppSaveFile";
    private const string FILE_EXTENSION = ".bsesf";
    private const string HASH_EXTENSION = ".sfh";
    private const string HASH_PREFIX = "fileID:";
    private const string ENCRYPTION_PREFIX = "SAVE_HASH_PREFIX_PLACEHOLDER";
    private const string ENCRYPTION_SUFFIX = "SAVE_HASH_SUFFIX_PLACEHOLDER";

    private const string LOG_TYPE = "EncryptedSaveFile";
    private const string EXCEPTION_KEY = "EXCEPTION";
    private const string LEGACY_SAVEFILE_TEST_SUFFIX = "_test";
    /// <summary>
    /// In a legacy file, the 32-byte SHA256 hash is at bytes 16 to 47 and the UTF-16 JSON starts at
    /// byte 50; GetLegacySaveDataIfValid relies on these offsets.
    /// </summary>
    private const int LEGACY_SAVEFILE_HASH_OFFSET = 16;
    private const int HASH_LENGTH_IN_BYTES = 32;
    private const int LEGACY_JSON_OFFSET = 50;

    private byte[] m_HashOnDisk;
    private byte[] m_ConfirmationHash;

    public EncryptedSaveFile(string filename) : this(FILE_PATH, filename)
    {
    }

    #region - ObsoleteAttribute -

    /// <summary>
    /// Returns the SaveManager setting captured in the constructor, which decides whether
    /// CreateHashFromString mixes in the device identifier.
    /// </summary>
    [Obsolete("This is for older projects only. If you're not sure about this message, ask your lead!")]
    public bool UseUniqueIdentifier
    {
        get { return m_UseUniqueIdentifier; }
    }

    #endregion

    private Hashtable m_Hashtable = new Hashtable();
    private string    m_FilePath  = string.Empty; 
    private string    m_Filename  = string.Empty;
    private string    m_Hashname  = string.Empty;

    private bool m_UseUniqueIdentifier = true;

    public EncryptedSaveFile(string filePath, string filename) 
    {
        // For filename "profile" this gives "AppSaveFile" plus a separator, "profile.bsesf" and
        // "profile.sfh"; these are later combined with Utils.PersistentDataPath().
        m_FilePath = filePath + System.IO.Path.DirectorySeparatorChar;
        m_Filename = filename + FILE_EXTENSION;
        m_Hashname = filename + HASH_EXTENSION;
        m_UseUniqueIdentifier = SaveManager.m_UseUniqueIdentifierInEncryption;

        // Because loading happens here, the table holds the disk contents, or is empty, before any
        // accessor is called.
        Load();
    }

    ~EncryptedSaveFile()
    {
        m_Hashtable.Clear();
        m_Hashtable = null;
        m_FilePath = null;
        m_Filename = null;
    }

    public void Remove(string key)
    {
        m_Hashtable.Remove(key);
        Save();
    }

    public void Save(string key, object val)
    {
        // Removing first lets Add replace an existing entry, since Hashtable.Add throws on a
        // duplicate key.
        m_Hashtable.Remove(key);
        m_Hashtable.Add(key, val);
        // The whole table is written to disk after each change.
        Save();
    }

    public int Load(string key, int defaultValue)
    {
        int retVal = defaultValue;

        if (m_Hashtable.ContainsKey(key))
        {
            // TryParse sets retVal to 0 when it fails, so the default has to be restored; a stored
            // "abc" returns defaultValue, not 0.
            if (!int.TryParse(m_Hashtable[key].ToString(), out retVal))
            {
                retVal = defaultValue;
            }
        }

        return retVal;
    }

    public float Load(string key, float defaultValue)
    {
        float retVal = defaultValue;

        if (m_Hashtable.ContainsKey(key))
        {
            if (!float.TryParse(m_Hashtable[key].ToString(), out retVal))
            {
                retVal = defaultValue;
            }
        }

        return retVal;
    }

    public string Load(string key, string defaultValue)
    {
        string retVal = defaultValue;

        if (m_Hashtable.ContainsKey(key))
        {
            // Any stored object comes back through ToString, so numbers are returned as text.
            retVal = m_Hashtable[key].ToString();
        }

        return retVal;
    }

    public bool Save()
    {
        bool success = true;
        
        // Returns false without touching disk once the finalizer has nulled the fields.
        if(string.IsNullOrEmpty(m_Filename) || m_Hashtable == null)
        {
            return false;
        }

        CreateDirectoriesIfNecessary();

        string saveFileData = EncodeAsJSONString(m_Hashtable);        

        // Both writes run even if the first one fails; &= makes the result true only if both
        // succeed.
        success &= Utils.CreateLocalFile(".DalviNor", "Data", saveFileData);
        success &= WriteSaveData(saveFileData);

        return success;
    }

    public virtual string GetDeviceUniqueIdentifier()
    {
        return DEVICE_UNIQUE_IDENTIFIER;
    }

    public void Load()
    {
        m_Hashtable.Clear();

        string saveFileData = ReadSaveData();

        m_HashOnDisk = null;
        m_ConfirmationHash = null;

        // An empty second copy is taken to mean the data predates it, so the legacy file is
        // migrated instead of checking the save file.
        if (SaveFileRequiresUpdate() == true)
        {
            DoModuleUpdate();
        }
        else if (SaveDataIsValid(saveFileData) == true)
        {
            m_Hashtable = JSONToHashtable(saveFileData);
        }
        else
        {
            // The save file and its copy disagree: the file text is logged, both files are
            // deleted, and the table is left empty.
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["saveFile"] = saveFileData;
            if (m_HashOnDisk != null || m_ConfirmationHash != null)
            {
                param["hashOnDisk"] = BytesToString(m_HashOnDisk);
                param["confirmationHash"] = BytesToString(m_ConfirmationHash);
            }
            SendTelemetry(eSaveManagerEvent.MISMATCHED_HASH, param);
            Delete();
        }
    }

    /// <summary>
    /// Formats bytes as space-separated uppercase hex; {0x0a, 0xff} gives "0A FF", and null gives
    /// an empty string.
    /// </summary>
    public static string BytesToString(byte[] bytes)
    {
        string builder = string.Empty;
        if (bytes != null)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                builder += " " + bytes[i].ToString("x2");
            }
        }

        return builder.Trim().ToUpper();
    }

    private bool SaveDataIsValid(string saveData)
    {
        // An empty or missing save file counts as valid, so a fresh install loads an empty table
        // instead of deleting anything.
        if (string.IsNullOrEmpty(saveData))
        {
            return true;
        }

        string hashFromFile = Utils.RetrieveLocalFile(".DalviNor", "Data");
        // The check is plain text equality with the stored copy, not a hash comparison.
        if (hashFromFile == saveData)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void CreateDirectoriesIfNecessary()
    {
        string path = System.IO.Path.Combine(Utils.PersistentDataPath(), m_FilePath);

        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path); 
        }
    }

    private bool SaveFileRequiresUpdate()
    {
        string localSaveData = Utils.RetrieveLocalFile(".DalviNor", "Data");
        if (!string.IsNullOrEmpty(localSaveData))
        {
            return false;
        }

        return true;
    }

    private string GetLegacySaveDataIfValid()
    {
        string path = System.IO.Path.Combine(Utils.PersistentDataPath(), m_FilePath);

        byte[] saveFileData;

        if (System.IO.File.Exists(path + m_Filename))
        {
            saveFileData = System.IO.File.ReadAllBytes(path + m_Filename);

            // A file shorter than the 50-byte header holds no JSON; it returns empty and the file
            // is not deleted.
            if (saveFileData.Length < LEGACY_JSON_OFFSET)
            {
                return string.Empty;
            }

            byte[] jsonContent = new byte[saveFileData.Length - LEGACY_JSON_OFFSET];
            for (int i = 0; i < jsonContent.Length; i++)
            {
                jsonContent[i] = saveFileData[i + LEGACY_JSON_OFFSET];
            }

            string saveData = Encoding.Unicode.GetString(jsonContent);

            byte[] lhs = CreateHashFromString(saveData);
            bool hashMatches = true;
            // Compares all 32 hash bytes with file bytes 16 to 47, with no early exit.
            for (int i = 0; i < lhs.Length; i++)
            {
                hashMatches &= lhs[i] == saveFileData[i + LEGACY_SAVEFILE_HASH_OFFSET];
            }

            if (hashMatches)
            {
                return saveData;
            }
            else
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["saveFile"] = System.IO.File.ReadAllText(this.GetSaveFileFullPath());
                SendTelemetry(eSaveManagerEvent.MISMATCHED_LEGACY_HASH, param);
            }

            // Reached only on a mismatch, since a match returns above; the file is deleted after
            // the telemetry has read its text.
            Delete();
        }

        return string.Empty;
    }

    private void DoModuleUpdate()
    {
        // Empty when there is no legacy file or its hash fails; the table then becomes empty if
        // SolnoLin returns null.
        string saveData = this.GetLegacySaveDataIfValid();

        bool str = true;

        m_Hashtable = JSONToHashtable(saveData);

        string saveFileData = this.EncodeAsJSONString(m_Hashtable);        

        CreateDirectoriesIfNecessary();
        str &= WriteSaveData(saveFileData);
        str &= Utils.CreateLocalFile(".DalviNor", "Data", saveFileData);
        
        // Rereading the file and comparing it with the copy means a success report implies a later
        // Load will accept the data.
        str &= this.SaveDataIsValid(ReadSaveData());
        if (str)
        {
            SendTelemetry(eSaveManagerEvent.MODULE_UPDATE_SUCCESS);
        }
        else
        {
            SendTelemetry(eSaveManagerEvent.MODULE_UPDATE_FAILURE);
        }
    }

    private byte[] CreateHashFromString(string input)
    {
        SHA256 sha256 = SHA256.Create();
        // With m_UseUniqueIdentifier set, the same input hashes differently on each device; the
        // text is hashed as UTF-16.
        string hashSource = ENCRYPTION_PREFIX + (m_UseUniqueIdentifier ? GetDeviceUniqueIdentifier() : string.Empty) +
                            input + ENCRYPTION_SUFFIX;
        byte[] hashBytes = Encoding.Unicode.GetBytes(hashSource);

        return sha256.ComputeHash(hashBytes);
    }

    private bool WriteSaveData(string saveData)
    {
        string path = GetSaveFileFullPath();
        try
        {   
            // An empty string writes nothing but still counts as success, and any existing file
            // stays as it was.
            if (saveData.Length > 0)
            {
                File.WriteAllText(path, saveData);
            }
            return true;
        }
        catch (Exception ex)
        {
            SendException(eSaveManagerEvent.SAVE_FILE_WRITE_EXCEPTION, ex);
        }

        return false;
    }

    private string ReadSaveData()
    {
        string saveData = string.Empty;

        string path = GetSaveFileFullPath();
        try
        {   
            // A missing file yields an empty string, which Load treats as valid empty data.
            if (File.Exists(path))
            {
                saveData = File.ReadAllText(path);
            }
        }
        catch (Exception ex)
        {
            SendException(eSaveManagerEvent.SAVE_FILE_READ_EXCEPTION, ex);
        }

        return saveData;
    }

    /// <summary>
    /// Writes the raw 32-byte SHA256 of the data to the .sfh file next to the save file.
    /// </summary>
    private bool WriteHashData(string saveData)
    {
        string path = this.GetHashFileFullPath();
        byte[] hashData = CreateHashFromString(saveData);

        try
        {
            File.WriteAllBytes(path, hashData);
            return true;
        }
        catch (Exception ex)
        {
            SendException(eSaveManagerEvent.HASH_WRITE_EXCEPTION, ex);
        }

        return false;
    }

    /// <summary>
    /// Returns null both when the file is missing and when reading it fails.
    /// </summary>
    private byte[] ReadHashData()
    {
        string path = this.GetHashFileFullPath();

        try
        {
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }
        }
        catch (Exception ex)
        {
            SendException(eSaveManagerEvent.HASH_READ_EXCEPTION, ex);
        }

        return null;
    }

    private string GetSaveFileFullPath()
    {
        string fullPath = System.IO.Path.Combine(Utils.PersistentDataPath(), m_FilePath + m_Filename);
        return fullPath;
    }

    private string GetHashFileFullPath()
    {
        string fullPath = System.IO.Path.Combine(Utils.PersistentDataPath(), m_FilePath + m_Hashname);
        return fullPath;
    }

    private bool HashesAreEqual(byte[] lhs, byte[] rhs)
    {
        // Two nulls count as equal; one null, or different lengths, count as unequal before any
        // bytes are compared.
        if (lhs == null && rhs == null)
        {
            return true;
        }
        
        if (lhs == null || rhs == null || lhs.Length != rhs.Length)
        {
            return false;
        }

        for (int i = 0; i < lhs.Length; i++)
        {
            if (lhs[i] != rhs[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Removes the save and hash files and resets the table; the copy written through Utils is left
    /// untouched.
    /// </summary>
    private void Delete()
    {
        File.Delete(GetSaveFileFullPath());
        File.Delete(GetHashFileFullPath());

        m_Hashtable = new Hashtable();
    }

    private string EncodeAsJSONString(Hashtable values)
    {
        string retVal = SolnoLin.jsonEncode(values, false, false);

        // A null encoding becomes an empty string, which WriteSaveData then skips writing.
        if (retVal == null)
        {
            return String.Empty;
        }

        return retVal;
    }

    private Hashtable JSONToHashtable(string data)
    {
        // The cast expects the decoded JSON root to be an object; a null result becomes an empty
        // table.
        Hashtable retVal = (Hashtable)SolnoLin.jsonDecode(data);

        if (retVal == null)
        {
            return new Hashtable();
        }

        return retVal;
    }

    private void SendException(eSaveManagerEvent eventType, Exception exception)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add(EXCEPTION_KEY, exception.ToString());

        SendTelemetry(eventType, parameters);
    }

    private void SendTelemetry(eSaveManagerEvent eventType, Dictionary<string, string> parameters = null)
    {
        if (parameters == null)
        {
            parameters = new Dictionary<string, string>();
        }

        // Set last, so it overwrites any caller parameter with the same name.
        parameters["eventType"] = eventType.ToString();
        
        AlraRa.LogDebug(LOG_TYPE, parameters);
    }
}
