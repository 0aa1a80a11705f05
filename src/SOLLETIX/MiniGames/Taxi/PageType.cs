namespace SOLLETIX.MiniGames.Taxi
{
    /// <summary>
    /// Kind of address page, which decides its buttons' action and grid.
    /// </summary>
    public enum PageType
    {
        Letter,
        Street,
        House,
        FullAddress
    }
}
