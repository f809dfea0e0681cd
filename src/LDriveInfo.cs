namespace LControl
{
    using System;
    using System.IO;

    /// <summary>
    /// Plain-field snapshot of a drive's metadata, so values stay fixed after the drive changes
    /// and fields can be set directly.
    /// </summary>
    public class LDriveInfo
    {
        public string Name;
        public string VolumeLabel;
        public DriveType DriveType;
        public long TotalSize;
        public long TotalFreeSpace;

        /// <summary>
        /// Reads every property once at construction. A drive that is not ready keeps an empty
        /// label and zero sizes, since reading them would throw.
        /// </summary>
        public LDriveInfo(DriveInfo di)
        {
            this.Name = di.Name;
            this.DriveType = di.DriveType;
            this.VolumeLabel = "";
            if (di.IsReady)
            {
                this.VolumeLabel = di.VolumeLabel;
                this.TotalSize = di.TotalSize;
                this.TotalFreeSpace = di.TotalFreeSpace;
            }
        }

        /// <summary>
        /// Display text of a drive type in the current LControl_Language culture.
        /// </summary>
        public static string DriveTypeToString(DriveType type)
        {
            return LControl_Language.ResourceManager.GetString("strDriveType_" + type.ToString(), LControl_Language.Culture);
        }
    }
}
