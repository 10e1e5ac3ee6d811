/*
 * Analytics log verbosity, rising from None = 0 to All = 3, so levels can be compared with >=.
 */
namespace Analytics
{
    public enum LogLevel
    {
        None = 0,
        CriticalOnly = 1,
        Debug = 2,
        All = 3,
    }
}
