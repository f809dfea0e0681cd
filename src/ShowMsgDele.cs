namespace LControl
{
    /// <summary>
    /// Handler signature for forwarding a message to the host.
    /// </summary>
    public delegate void ShowMsgDele(object sender, ShowMsgEventArgs args);
}
