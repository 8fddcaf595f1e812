/*
 * Stores string values in Unity PlayerPrefs under hashed key names, with encrypted contents tied
 * to the current device. SetValue wraps the value with the key length and
 * SystemInfo.deviceUniqueIdentifier, encrypts it with RC2 and stores it as Base64 under a SHA1 hex
 * key. GetValue reverses these steps and strips the wrapping. The key name, the cipher key and the
 * IV all come from the device identifier, so values written on one device cannot be read back
 * through this class on another.
 */
using System;
using System.IO;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    private static SHA1 m_SHA1HashProvider = new SHA1CryptoServiceProvider();

    private const string ENCRYPTION_PREFIX = "PREFS_HASH_PREFIX_PLACEHOLDER";
    private const string ENCRYPTION_SUFFIX = "PREFS_HASH_SUFFIX_PLACEHOLDER";

    public static void SetValue(string key, string value)
    {
        // The plaintext is the key length, then the value, then the device id; for key "score" and
        // value "42" it begins "542" and ends with the identifier.
        PlayerPrefs.SetString(GetHashString(key), Encrypt(key.Length + value + SystemInfo.deviceUniqueIdentifier));
    }

    public static string GetValue(string key)
    {
        if (PlayerPrefs.HasKey(GetHashString(key)))
        {
            // Drops as many leading characters as the key length has digits, so "score" (length 5)
            // loses one character; the next line removes the device identifier's length from the
            // end.
            string rawVal = Decrypt(PlayerPrefs.GetString(GetHashString(key))).Substring(key.Length.ToString().Length);
            return rawVal.Substring(0, rawVal.Length - SystemInfo.deviceUniqueIdentifier.Length);
        }

        // A missing key gives null rather than an empty string, so callers can tell absent from
        // empty.
        return null;
    }

    public static void RemoveKey(string key)
    {        
        if (PlayerPrefs.HasKey(GetHashString(key)))
        {
            PlayerPrefs.DeleteKey(GetHashString(key));
        }
    }    

    private static string Encrypt(string input)
    {
        return Convert.ToBase64String(EncryptToByteArray(input));
    }

    private static string Decrypt(string input)
    {
        return DecryptByteArray(Convert.FromBase64String(input));
    }

    private static byte[] EncryptToByteArray(string input)
    {
        RC2CryptoServiceProvider c = new RC2CryptoServiceProvider();
        // The first ten and last ten characters of the device identifier, as UTF-8 bytes, become
        // the key and IV; DecryptByteArray derives them the same way, which is what lets values
        // round-trip.
        byte[] key = Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier.Substring(0, 10));
        byte[] iv = Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier.Substring(SystemInfo.deviceUniqueIdentifier.Length - 10, 10));

        ICryptoTransform ct = c.CreateEncryptor(key, iv);

        MemoryStream resultStream = new MemoryStream();
        CryptoStream cryptoStream = new CryptoStream(resultStream, ct, CryptoStreamMode.Write);

        byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(input);

        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
        // Writes the padded last block; without it the end of the ciphertext would be missing from
        // resultStream.
        cryptoStream.FlushFinalBlock();

        byte[] saveFileData = resultStream.ToArray();

        return saveFileData;
    }

    private static string DecryptByteArray(byte[] input)
    {
        RC2CryptoServiceProvider c = new RC2CryptoServiceProvider();

        byte[] key = Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier.Substring(0, 10));
        byte[] iv = Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier.Substring(SystemInfo.deviceUniqueIdentifier.Length - 10, 10));

        ICryptoTransform ct = c.CreateDecryptor(key, iv);

        MemoryStream resultStream = new MemoryStream(input);
        CryptoStream cryptoStream = new CryptoStream(resultStream, ct, CryptoStreamMode.Read);

        MemoryStream dataString = new MemoryStream();

        int decryptedByte = 0;
        // Reads one byte at a time until ReadByte returns -1 at the end of the decrypted data.
        do
        {
            decryptedByte = cryptoStream.ReadByte();

            if(decryptedByte != -1)
            {
                dataString.WriteByte((byte)decryptedByte);
            }            
            
        }
        while (decryptedByte != -1);

        return Encoding.UTF8.GetString(dataString.ToArray());
    }

    private static byte[] GetHash(string input)
    {
        input = string.Format("{0}{1}{2}{3}", ENCRYPTION_PREFIX, SystemInfo.deviceUniqueIdentifier, input, ENCRYPTION_SUFFIX);
        return m_SHA1HashProvider.ComputeHash(Encoding.UTF8.GetBytes(input));
    }

    private static string GetHashString(string inputString)
    {
        StringBuilder sb = new StringBuilder();
        foreach (byte b in GetHash(inputString))
        {
            // Two uppercase hex digits per byte, so a 20-byte SHA1 digest becomes a 40-character
            // key name.
            sb.Append(b.ToString("X2"));
        }

        return sb.ToString();
    }
}
