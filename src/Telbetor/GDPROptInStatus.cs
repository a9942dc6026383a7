namespace Telbetor
{
    /// <summary>
    /// The player's consent as the native SDK reports it.
    /// </summary>
    public enum GDPROptInStatus
    {
        GDPR_ACCEPTED
    }
}
