namespace SOLLETIX.MiniGames.Taxi
{
    /// <summary>
    /// What a page button does when clicked.
    /// </summary>
    public enum ButtonActionType
    {
        NextPage,
        FillAddress,
        GotoLocation
    }
}
