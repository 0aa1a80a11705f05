namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Set a captcha piece belongs to; no value is read anywhere yet.
    /// </summary>
    public enum PuzzleSetType
    {
    }
}
