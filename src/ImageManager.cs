using System.IO;
using UnityEngine;

/// <summary>
/// Writes the game's pictures to disk.
/// </summary>
public static class ImageManager
{
	#region Public Methods
	/// <summary>
	/// Saves the texture as a PNG file in the folder, which is made when missing.
	/// </summary>
	public static void SaveTextureToDisk(string directory, string fileName, Texture2D texture)
	{
		Directory.CreateDirectory(directory);
		File.WriteAllBytes(Path.Combine(directory, fileName), texture.EncodeToPNG());
	}
	#endregion
}
