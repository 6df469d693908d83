using System;

public static class DateTimeUtils
{
	public static long GetTimeStamp(bool inSeconds)
	{
		DateTimeOffset now = DateTimeOffset.UtcNow;
		return inSeconds ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
	}

	// Today's local midnight, in seconds since the Unix epoch.
	public static long TodayStartTime()
	{
		return new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
	}
}
