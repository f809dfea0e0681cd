/*
 * Signature that returns an LDriveInfo array through an out parameter.
 */
namespace LControl
{
    public delegate void GetAllDriveDelegate(out LDriveInfo[] di);
}
