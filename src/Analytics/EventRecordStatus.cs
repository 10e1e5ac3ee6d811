/*
 * Result codes for logging an analytics event: Failed is 0, Recorded is 1, and higher values name
 * a limit or a delay.
 */
namespace Analytics
{
    public enum EventRecordStatus
    {
        Failed = 0,
        Recorded = 1,
        UniqueCountExceeded = 2,
        ParamsCountExceeded = 3,
        LogCountExceeded = 4,
        LoggingDelayed = 5,
    }
}
