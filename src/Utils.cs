using System;
using System.IO;
using UnityEngine;

/// <summary>
/// File helpers over the application's persistent data folder.
/// </summary>
public static class Utils
{
	#region Public Methods
	/// <summary>
	/// The folder where the application keeps its files.
	/// </summary>
	public static string PersistentDataPath()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// Writes a file named fileName in the folder (under the persistent data folder); true when written.
	/// </summary>
	public static bool CreateLocalFile(string folder, string fileName, string content)
	{
		try
		{
			string directory = Path.Combine(PersistentDataPath(), folder);
			Directory.CreateDirectory(directory);
			File.WriteAllText(Path.Combine(directory, fileName), content);
			return true;
		}
		catch (Exception ex)
		{
			Debug.LogWarning("Utils.CreateLocalFile: " + ex.Message);
			return false;
		}
	}

	/// <summary>
	/// The text of a file written by CreateLocalFile; empty when there is none.
	/// </summary>
	public static string RetrieveLocalFile(string folder, string fileName)
	{
		string path = Path.Combine(PersistentDataPath(), folder, fileName);
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}

	/// <summary>
	/// The free space, in megabytes, of the disk that holds the persistent data folder.
	/// </summary>
	public static long GetDeviceFreeSpace()
	{
		return new DriveInfo(Path.GetFullPath(PersistentDataPath())).AvailableFreeSpace / (1024 * 1024);
	}
	#endregion
}
