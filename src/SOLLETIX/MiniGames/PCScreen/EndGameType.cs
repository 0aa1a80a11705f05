namespace SOLLETIX.MiniGames.PCScreen
{
    /// <summary>
    /// Ending chosen on the choice screen, stored as an integer in a global variable.
    /// </summary>
    public enum EndGameType
    {
        SetAIFree,
        RestrictAI
    }
}
