namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Action of a file commander toolbar button.
    /// </summary>
    public enum ToolButtonActionType
    {
        Move,
        Zip,
        Copy,
        Unzip,
        UploadToCloud
    }
}
