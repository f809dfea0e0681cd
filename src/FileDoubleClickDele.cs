/*
 * Handler signature taking a sender and FileDoubleClickArgs with one LFileInfo.
 */
namespace LControl
{
    public delegate void FileDoubleClickDele(object sender, FileDoubleClickArgs e);
}
