namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Where the flash drive is, stored as an integer in a global variable that starts at 0.
    /// </summary>
    public enum FlashState
    {
        NotInserted,
        OfficeInserted,
        HomeInserted
    }
}
