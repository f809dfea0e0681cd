namespace LControl
{
    using System;

    /// <summary>
    /// Exception carrying a message for a path that cannot be found.
    /// </summary>
    public class PathNotFoundException : Exception
    {
        public PathNotFoundException(string msg) : base(msg)
        {
        }
    }
}
