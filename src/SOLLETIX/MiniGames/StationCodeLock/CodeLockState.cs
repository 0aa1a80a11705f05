namespace SOLLETIX.MiniGames.StationCodeLock
{
    /// <summary>
    /// Keypad stages; the order matters, because the prompt lists are indexed by the value.
    /// </summary>
    public enum CodeLockState
    {
        NumberStart,
        NumberInput,
        CodeStart,
        CodeInput
    }
}
