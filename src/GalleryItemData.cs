/*
 * Keeps one saved gallery slot on disk and in memory: a thumbnail plus high-resolution photo,
 * sticker, glitter and shape-id files, all named by the slot number inside one Gallery folder in
 * persistent storage. The full constructor writes every given layer to disk at once. The
 * index-only constructor only points at files that may already exist. Textures are loaded lazily
 * by the property getters and freed again by the Clean methods through DestroyImmediate. Changing
 * ItemIndex renames every file of the slot, which lets the manager close gaps after a delete.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class GalleryItemData
{
    /// <summary>
    /// Built per instance from Unity's persistent data folder; every file of every slot sits
    /// directly in this one folder.
    /// </summary>
    private readonly string GALLERY_PATH = Path.Combine(Application.persistentDataPath, "Gallery");

    /// <summary>
    /// Each format string takes the slot number, so slot 3's thumbnail is Thumbnail_3.png; that
    /// number is what ties all files of one creation together.
    /// </summary>
    private const string THUMBNAIL_FILE_PATH = "Thumbnail_{0}.png";
    
    private int m_ItemIndex;

    private Texture2D m_Thumbnail;

    /// <summary>
    /// m_ItemIndex must be set first because the thumbnail setter names its file from it. When a
    /// thumbnail is given, its save also creates the Gallery folder that SaveData's File.Open in
    /// PostInit needs.
    /// </summary>
    public GalleryItemData(int itemIndex, Texture2D thumbnail, Dictionary<string, object> parameters)
    {
        m_ItemIndex = itemIndex;
        // The setter writes the PNG and then destroys the given texture, so the caller must not
        // use that texture afterwards; the getter reloads it from disk on demand.
        this.Thumbnail = thumbnail;

        PostInit(parameters);
    }

    /// <summary>
    /// Touches nothing on disk; nothing is loaded until a property or Load method asks for it.
    /// </summary>
    public GalleryItemData(int itemIndex)
    {
        m_ItemIndex = itemIndex;
        m_Thumbnail = null;
    }
    
    public int ItemIndex
    {
        get { return m_ItemIndex; }
        // The files are renamed before the field changes, since RenameItem needs both numbers. No
        // slot may already use the new number, because moving onto an existing file fails.
        set
        {
            if (m_ItemIndex != value)
            {
                RenameItem(m_ItemIndex, value);
                m_ItemIndex = value;
            }
        }
    }

    public Texture2D Thumbnail
    {
        get
        {
            // A missing file leaves m_Thumbnail null, so every access retries the disk read.
            if(m_Thumbnail == null)
                LoadThumbnail();

            return m_Thumbnail;
        }

        private set
        {
            m_Thumbnail = value;
            SaveThumbnail();
            CleanThumbnail();
        }
    }

    ~GalleryItemData()
    {
    }

    /// <summary>
    /// Only the thumbnail file decides whether a slot exists; the other layers are not checked.
    /// </summary>
    public bool Exist()
    {
        var pathToFile = Path.Combine(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
        return File.Exists(pathToFile);
    }

    public bool LoadThumbnail(bool reload = false)
    {
        // With reload set, the current texture is destroyed before the field is overwritten, so
        // the old one is not left alive.
        if (m_Thumbnail == null || reload)
        {
            CleanThumbnail();
            m_Thumbnail = ImageFileManager.LoadTextureFromDisk(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
        }

        return m_Thumbnail != null;
    }

    /// <summary>
    /// The thumbnail is freed before its file is deleted, and PostDeleteItem then removes the other
    /// files of the slot. Other loaded layers stay in memory, which is why the manager calls
    /// CleanItem first.
    /// </summary>
    public void DeleteItem()
    {
        CleanThumbnail();
        ImageFileManager.DeleteFileFromDisk(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
        PostDeleteItem();
    }
    
    public void CleanItem()
    {
        CleanThumbnail();
        PostCleanItem();
    }
    
    private void SaveThumbnail()
    {
        if (m_Thumbnail != null)
        {
            ImageFileManager.SaveTextureToDisk(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex), m_Thumbnail);
        }
    }

    /// <summary>
    /// DestroyImmediate frees the texture now instead of at the end of the frame. The field is
    /// nulled so the lazy getter loads again later.
    /// </summary>
    private void CleanThumbnail()
    {
        if(m_Thumbnail != null)
        {
            GameObject.DestroyImmediate(m_Thumbnail);
            m_Thumbnail = null;
        }
    }

    /// <summary>
    /// Moves the thumbnail first, then the data and layer files; each move is skipped when its old
    /// file is absent.
    /// </summary>
    private void RenameItem(int oldItemIndex, int newItemIndex)
    {
        ImageFileManager.RenameFileFromDisk(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, oldItemIndex),
                                            GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, newItemIndex));
        PostRenameItem(oldItemIndex, newItemIndex);
    }

    #region Lunchbox Photos

    public const string LUNCHBOX_SHAPE_KEY = "LUNCHBOX_SHAPE_KEY";
    public const string HIGH_RES_TEXTURE_KEY = "HIGH_RES_TEXTURE_KEY";
    public const string HIGH_RES_TEXTURE_STICKER_KEY = "HIGH_RES_TEXTURE_STICKER_KEY";
    public const string THUMBNAIL_TEXTURE_STICKER_KEY = "THUMBNAIL_TEXTURE_STICKER_KEY";
    public const string HIGH_RES_GLITTER_KEY = "HIGH_RES_GLITTER_KEY";

    private const string THUMBNAIL_GLITTER_FILE_PATH = "ThumbnailGlitter_{0}.png";
    private const string HIGH_RES_FILE_PATH = "HighRes_{0}.png";
    private const string HIGH_RES_STICKER_FILE_PATH = "HighResSticker_{0}.png";
    private const string THUMBNAIL_STICKER_FILE_PATH = "ThumbnailSticker_{0}.png";
    private const string HIGH_RES_GLITTER_FILE_PATH = "HighResGlitter_{0}.png";
    private const string ITEM_DATA_FILE_PATH = "Data_{0}.bin";

    public const string RECIPE_KEY = "RECIPE";

    /// <summary>
    /// Lazy caches for the per-slot layers. Each stays null until its getter or Load method reads
    /// the matching file, and it stays null if that file is missing.
    /// </summary>
    protected string m_ShapeId;
    protected Texture2D m_FullResolutionTexture;
    protected Texture2D m_FullResolutionStickerTexture;
    protected Texture2D m_ThumbnailStickerTexture;
    protected Texture2D m_GlitterTexture;

    public string ShapeID
    {
        get
        {
            if(string.IsNullOrEmpty(m_ShapeId))
                GetShapeIndex();
            return m_ShapeId;
        }
    }

    public Texture2D FullResolutionTexture
    {
        get
        {
            if(m_FullResolutionTexture == null)
                GetHighResPhoto();
            return m_FullResolutionTexture;
        }
    }

    public Texture2D FullResolutionStickerTexture
    {
        get
        {
            if(m_FullResolutionStickerTexture == null)
                GetHighResStickerPhoto();
            return m_FullResolutionStickerTexture;
        }
    }

    public Texture2D ThumbnailStickerTexture
    {
        get
        {
            if(m_ThumbnailStickerTexture == null)
                GetThumbnailStickerPhoto();
            return m_ThumbnailStickerTexture;
        }
    }

    public Texture2D FullResolutionGlitter
    {
        get
        {
            if(m_GlitterTexture == null)
                GetGlitter();
            return m_GlitterTexture;
        }
    }

    /// <summary>
    /// The shape id and each texture layer are written only when their key is present; a missing
    /// key leaves no file for that layer.
    /// </summary>
    private void PostInit(Dictionary<string, object> parameters)
    {
        if(parameters.ContainsKey(LUNCHBOX_SHAPE_KEY))
        {
            var shapeIndex = parameters[LUNCHBOX_SHAPE_KEY] as string;
            SaveData(shapeIndex);
        }

        SaveByParameterString(parameters, HIGH_RES_TEXTURE_KEY, HIGH_RES_FILE_PATH);
        SaveByParameterString(parameters, HIGH_RES_TEXTURE_STICKER_KEY, HIGH_RES_STICKER_FILE_PATH);
        SaveByParameterString(parameters, THUMBNAIL_TEXTURE_STICKER_KEY, THUMBNAIL_STICKER_FILE_PATH);
        SaveByParameterString(parameters, HIGH_RES_GLITTER_KEY, HIGH_RES_GLITTER_FILE_PATH);
    }

    /// <summary>
    /// Unlike the thumbnail, the given texture is only encoded and saved, not destroyed, so it
    /// stays owned by the caller.
    /// </summary>
    private void SaveByParameterString(Dictionary<string, object> parameters, string parameterKey, string filePath)
    {
        if(parameters.ContainsKey(parameterKey))
        {
            var texture = parameters[parameterKey] as Texture2D;
            ImageFileManager.SaveTextureToDisk(GALLERY_PATH, string.Format(filePath, m_ItemIndex), texture);
        }
    }

    /// <summary>
    /// Runs after the thumbnail file is gone; each delete does nothing for a file that does not
    /// exist.
    /// </summary>
    private void PostDeleteItem()
    {
        DeleteFile(ITEM_DATA_FILE_PATH);
        DeleteFile(THUMBNAIL_GLITTER_FILE_PATH);
        DeleteFile(HIGH_RES_FILE_PATH);
        DeleteFile(THUMBNAIL_STICKER_FILE_PATH);
        DeleteFile(HIGH_RES_STICKER_FILE_PATH);
        DeleteFile(HIGH_RES_GLITTER_FILE_PATH);
    }

    private void PostRenameItem(int oldItemIndex, int newItemIndex)
    {
        RenameFile(ITEM_DATA_FILE_PATH, oldItemIndex, newItemIndex);
        RenameFile(THUMBNAIL_GLITTER_FILE_PATH, oldItemIndex, newItemIndex);
        RenameFile(HIGH_RES_FILE_PATH, oldItemIndex, newItemIndex);
        RenameFile(THUMBNAIL_STICKER_FILE_PATH, oldItemIndex, newItemIndex);
        RenameFile(HIGH_RES_STICKER_FILE_PATH, oldItemIndex, newItemIndex);
        RenameFile(HIGH_RES_GLITTER_FILE_PATH, oldItemIndex, newItemIndex);
    }

    /// <summary>
    /// Clears the shape id and the high-resolution photo with its sticker and glitter layers; the
    /// thumbnail sticker is freed only by CleanThumbnailSticker.
    /// </summary>
    private void PostCleanItem()
    {
        CleanShapeID();
        CleanFullResolution();
    }

    public bool LoadShapeID(bool reload = false)
    {
        if(string.IsNullOrEmpty(m_ShapeId) || reload)
        {
            CleanShapeID();
            GetShapeIndex();
        }
        // Tests for null only, so an empty id read from the file counts as loaded here, although
        // the ShapeID getter would read it again.
        return (m_ShapeId != null);
    }

    public bool LoadThumbnailGlitter(bool reload = false)
    {
        if(m_GlitterTexture == null || reload)
        {
            CleanGlitterTexture();
            GetGlitter();
        }
        return (m_GlitterTexture != null);
    }

    /// <summary>
    /// Reloads when either the photo or the glitter is missing. CleanFullResolution also destroys
    /// the full-resolution sticker, which is not reloaded here but returns through its property on
    /// the next access.
    /// </summary>
    public bool LoadFullResolution(bool reload = false)
    {
        if((m_FullResolutionTexture == null || m_GlitterTexture == null) || reload)
        {
            CleanFullResolution();
            GetHighResPhoto();
            GetGlitter();
        }
        // True only when both the photo file and the glitter file were found.
        return (m_FullResolutionTexture != null && m_GlitterTexture != null);
    }

    private void GetShapeIndex()
    {
        m_ShapeId = LoadData();
    }

    private void GetHighResPhoto()
    {
        m_FullResolutionTexture = ImageFileManager.LoadTextureFromDisk(GALLERY_PATH, string.Format(HIGH_RES_FILE_PATH, m_ItemIndex));
    }

    private void GetHighResStickerPhoto()
    {
        m_FullResolutionStickerTexture = ImageFileManager.LoadTextureFromDisk(GALLERY_PATH, string.Format(HIGH_RES_STICKER_FILE_PATH, m_ItemIndex));
    }

    private void GetThumbnailStickerPhoto()
    {
        m_ThumbnailStickerTexture = ImageFileManager.LoadTextureFromDisk(GALLERY_PATH, string.Format(THUMBNAIL_STICKER_FILE_PATH, m_ItemIndex));
    }

    private void GetGlitter()
    {
        m_GlitterTexture = ImageFileManager.LoadTextureFromDisk(GALLERY_PATH, string.Format(HIGH_RES_GLITTER_FILE_PATH, m_ItemIndex));
    }

    /// <summary>
    /// FileMode.Create overwrites an older data file of the same slot. BinaryWriter.Write(string)
    /// stores a length prefix, which LoadData's ReadString relies on.
    /// </summary>
    private void SaveData(string data)
    {
        var pathToFile = Path.Combine(GALLERY_PATH, string.Format(ITEM_DATA_FILE_PATH, m_ItemIndex));
        using (FileStream fileStream = File.Open(pathToFile, FileMode.Create))
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
            {
                binaryWriter.Write(data);
            }
        }
    }

    private string LoadData()
    {
        var pathToFile = Path.Combine(GALLERY_PATH, string.Format(ITEM_DATA_FILE_PATH, m_ItemIndex));
        // A slot without a data file yields a null shape id instead of an exception.
        if(!File.Exists(pathToFile))
            return null;

        using (FileStream fileStream = File.Open(pathToFile, FileMode.Open))
        {
            using (BinaryReader binaryReader = new BinaryReader(fileStream))
            {
                return binaryReader.ReadString();
            }
        }
    }

    private void DeleteFile(string relativePath)
    {
        ImageFileManager.DeleteFileFromDisk(GALLERY_PATH, string.Format(relativePath, m_ItemIndex));
    }

    private void RenameFile(string relativePath, int oldItemIndex, int newItemIndex)
    {
        ImageFileManager.RenameFileFromDisk(GALLERY_PATH, string.Format(relativePath, oldItemIndex),
                                            GALLERY_PATH, string.Format(relativePath, newItemIndex));
    }

    private void CleanShapeID()
    {
        if(!string.IsNullOrEmpty(m_ShapeId))
            m_ShapeId = null;
    }

    public void CleanGlitterTexture()
    {
        if(m_GlitterTexture != null)
        {
            GameObject.DestroyImmediate(m_GlitterTexture);
            m_GlitterTexture = null;
        }
    }

    /// <summary>
    /// Also frees the full-resolution sticker and the glitter, so one call releases every
    /// high-resolution layer of the slot.
    /// </summary>
    public void CleanFullResolution()
    {
        if(m_FullResolutionTexture != null)
        {
            GameObject.DestroyImmediate(m_FullResolutionTexture);
            m_FullResolutionTexture = null;
        }

        CleanFullResolutionSticker();
        CleanGlitterTexture();
    }

    public void CleanFullResolutionSticker()
    {
        if(m_FullResolutionStickerTexture != null)
        {
            GameObject.DestroyImmediate(m_FullResolutionStickerTexture);
            m_FullResolutionStickerTexture = null;
        }
    }

    public void CleanThumbnailSticker()
    {
        if(m_ThumbnailStickerTexture != null)
        {
            GameObject.DestroyImmediate(m_ThumbnailStickerTexture);
            m_ThumbnailStickerTexture = null;
        }
    }

    #endregion
}
