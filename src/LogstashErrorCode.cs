/// <summary>Error codes sent with log events.</summary>
public enum LogstashErrorCode
{
    CONTACT_US_POKED = 1
}
