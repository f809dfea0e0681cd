/*
 * Marks an item as a folder or a file; both comparers and the browser branch on this value.
 */
namespace LControl
{
    public enum FileType
    {
        Folder,
        File,
    }
}
