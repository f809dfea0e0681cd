/*
 * Thrown when subdirectory listing fails, with only the underlying message.
 */
namespace LControl
{
    using System;

    public class GetSubDirsException : Exception
    {
        public GetSubDirsException(string msg) : base(msg)
        {
        }
    }
}
