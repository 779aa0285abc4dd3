namespace DorriRo.Source.Client.OpMenu
{
    /// <summary>
    /// Outcome of EnterDailyPasswordDialog.
    /// </summary>
    public enum DailyPasswordResult
    {
        EntryAborted,
        PasswordEntered,
        PasswordMissmatch
    }
}
