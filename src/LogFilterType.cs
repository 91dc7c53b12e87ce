/// <summary>
/// The kinds of log line, as bits of the filter LogMgr.Log takes.
/// </summary>
public enum LogFilterType : uint
{
	LOG_UTILITY = 1,
}
