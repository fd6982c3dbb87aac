namespace RentaTec.DataLayer
{
    /// <summary>
    /// The requests the server answers; HttpManager posts each to the path of its lower-case name.
    /// </summary>
    public enum XmlSendType
    {
        Start,
        Login,
        Registration,
        Reload,
        Mail,
        Send,
        Upload,
        Download,
        Delete,
        Buy,
        Log,
        Slog
    }
}
