/*
 * Signature that takes a path and returns its subdirectories through an out array.
 */
namespace LControl
{
    public delegate void GetSubDirectoryDelegate(string path, out LDirectoryInfo[] di);
}
