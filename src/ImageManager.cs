/// <summary>
/// The picture files helper under the name that the sharing code calls; the work is ImageFileManager's.
/// </summary>
public class ImageManager : ImageFileManager
{
}
