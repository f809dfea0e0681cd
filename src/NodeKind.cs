namespace LControl
{
    /// <summary>
    /// Kind of node in the folder tree: root computer, drive or folder.
    /// </summary>
    public enum NodeKind
    {
        Computer,
        Drive,
        Folder,
    }
}
