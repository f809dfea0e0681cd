/*
 * Thrown when the directory-and-file listing fails, with only the underlying message.
 */
namespace LControl
{
    using System;

    public class GetDirsAndFilesException : Exception
    {
        public GetDirsAndFilesException(string msg) : base(msg)
        {
        }
    }
}
