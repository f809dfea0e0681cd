namespace LControl
{
    using System;

    /// <summary>
    /// Event data for a message forwarded to the host, such as an FTP command or reply.
    /// </summary>
    public class ShowMsgEventArgs : EventArgs
    {
        private string _Message;

        public ShowMsgEventArgs(string message)
        {
            this._Message = message;
        }

        public string Message
        {
            get
            {
                return this._Message;
            }
        }
    }
}
