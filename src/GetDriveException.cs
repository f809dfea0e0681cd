/*
 * Thrown when drive enumeration fails, with only the underlying message.
 */
namespace LControl
{
    using System;

    public class GetDriveException : Exception
    {
        public GetDriveException(string msg) : base(msg)
        {
        }
    }
}
