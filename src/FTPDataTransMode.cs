/*
 * Lists the two FTP data connection modes, Port and Pasv.
 */
namespace LControl
{
    public enum FTPDataTransMode
    {
        Port,
        Pasv,
    }
}
