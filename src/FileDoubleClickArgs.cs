/*
 * Event arguments holding one LFileInfo, read through fi. The reference passed in is stored, not
 * copied.
 */
namespace LControl
{
    using System;

    public class FileDoubleClickArgs : EventArgs
    {
        private LFileInfo _fi;

        public FileDoubleClickArgs(LFileInfo info)
        {
            this._fi = info;
        }

        public LFileInfo fi
        {
            get
            {
                return this._fi;
            }
        }
    }
}
