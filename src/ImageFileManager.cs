/*
 * Static helpers for gallery images: rendering a camera into a Texture2D, and saving, loading,
 * deleting and renaming PNG files. Paths are built by joining directory and file name with the
 * platform separator. The load, delete and rename helpers return null or do nothing when the
 * source file is missing.
 */
using UnityEngine;
using System.IO;

public class ImageFileManager
{
    public ImageFileManager()
    {
    }

    /// <summary>
    /// Without respectAspect the camera renders at screen size and only the bottom-left
    /// textureWidth by textureHeight area is read. With it, the target matches the texture and the
    /// aspect becomes width over height, e.g. 512 by 256 gives 2. A null camera returns destination
    /// as passed.
    /// </summary>
    public static Texture2D RenderToTexture(Camera cameraToRender, int textureWidth, int textureHeight, Texture2D destination = null, bool apply = true, bool respectAspect = false)
    {
        if (cameraToRender != null)
        {
            RenderTexture rt = null;
            if (respectAspect)
            {
                rt = RenderTexture.GetTemporary(textureWidth, textureHeight, 24);
            }
            else
            {
                rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);                
            }
            
            // ReadPixels reads from RenderTexture.active, so the temporary target must be active
            // before the read.
            rt.DiscardContents();
            RenderTexture.active = rt;

            if (respectAspect)
            {
                cameraToRender.aspect = (float)textureWidth/(float)textureHeight;
            }
            
            cameraToRender.targetTexture = rt;
            cameraToRender.Render();
            
            if(destination == null)
            {
                destination = new Texture2D(textureWidth, textureHeight, TextureFormat.RGB24, false);
            }
            destination.ReadPixels(new Rect(0, 0, textureWidth, textureHeight), 0, 0, false);
            
            // With apply false the pixels stay on the CPU, so the caller can make further changes
            // and call Apply once.
            if(apply)
                destination.Apply();
            
            // Detaching and releasing lets the camera draw to the screen again and returns the
            // pooled texture for reuse.
            cameraToRender.targetTexture = null;
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(rt);
            rt = null;
            
            // Every call also unloads unused assets and forces a garbage collection, so memory
            // from earlier renders is reclaimed at once.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        return destination;
    }

    public static void SaveTextureToDisk(string directory, string filename, Texture2D texture)
    {
        if(!Directory.Exists(directory))
            Directory.CreateDirectory(directory);

        // WriteAllBytes replaces an existing file, so saving to a slot number already in use
        // overwrites it.
        File.WriteAllBytes(directory + Path.DirectorySeparatorChar + filename, texture.EncodeToPNG());
    }

    public static Texture2D LoadTextureFromDisk(string directory, string filename)
    {
        int width = 0;
        int height = 0;        

        string filePath = directory + Path.DirectorySeparatorChar + filename;
        if(File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            // LoadImage resizes the texture to the PNG's own dimensions, so the starting size of 0
            // by 0 does not matter.
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            texture.LoadImage(fileData);
            fileData = null;

            return texture;
        }
        return null;
    }

    public static void DeleteFileFromDisk(string directory, string filename)
    {
        string filePath = directory + Path.DirectorySeparatorChar + filename;
        if(File.Exists(filePath))
            File.Delete(filePath);
    }

    public static void  RenameFileFromDisk(string oldDirectory, string oldFilename, string newDirectory, string newFilename)
    {
        string oldFilePath = oldDirectory + Path.DirectorySeparatorChar + oldFilename;
        if(File.Exists(oldFilePath))
        {
            string newFilePath = newDirectory + Path.DirectorySeparatorChar + newFilename;
            // File.Move throws if the new name already exists, so callers must free the target
            // number first, as the ascending renumbering does.
            File.Move(oldFilePath, newFilePath);
        }
    }
}
