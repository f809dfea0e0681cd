/*
 * Declares an after-select handler signature and the comparison kinds Wildcard, RegularExp and
 * None.
 */
namespace LControl
{
    public delegate void AfterSelectEventHandler(object sender, FolderBrowserEventArgs e);

    public enum CmpType
    {
        Wildcard,
        RegularExp,
        None,
    }
}
