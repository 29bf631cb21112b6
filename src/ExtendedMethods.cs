using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Unix time helpers and a ranged PingPong. Timestamps count from 1970-01-01 00:00 UTC; a DateTime
/// that is not marked UTC is taken as local time and converted first.
/// </summary>
public static class ExtendedMethods {

	public enum TimeMeasure {
		Millisecond,
		Second
	}

	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// The current time as a Unix timestamp in the given unit. With round the fraction is dropped,
	/// so a Second stamp reads like "1700000000".
	/// </summary>
	public static string GetUnixTimestamp(TimeMeasure measure, bool round) {
		return DateTime.UtcNow.TimeToUnixTimestamp(measure, round);
	}

	/// <summary>
	/// Whole seconds since the Unix epoch.
	/// </summary>
	public static long DateToTimeStamp(DateTime date) {
		return (long)Math.Floor((ToUtc(date) - UNIX_EPOCH).TotalSeconds);
	}

	/// <summary>
	/// The date as a Unix timestamp in the given unit. With round the fraction is dropped and the
	/// text is plain digits; without it the fraction is kept in the current culture's format, which
	/// double.Parse reads back.
	/// </summary>
	public static string TimeToUnixTimestamp(this DateTime date, TimeMeasure measure, bool round) {
		TimeSpan span = ToUtc(date) - UNIX_EPOCH;
		double value = measure == TimeMeasure.Millisecond ? span.TotalMilliseconds : span.TotalSeconds;

		if (round) {
			return ((long)Math.Floor(value)).ToString(CultureInfo.InvariantCulture);
		}
		return value.ToString("R", CultureInfo.CurrentCulture);
	}

	/// <summary>
	/// A Unix timestamp in seconds as a local date, so it compares directly with DateTime.Now.
	/// </summary>
	public static DateTime TimeStampToDate(this int timestamp) {
		return ((long)timestamp).TimeStampToDate();
	}

	/// <summary>
	/// A Unix timestamp in seconds as a local date, so it compares directly with DateTime.Now.
	/// </summary>
	public static DateTime TimeStampToDate(this long timestamp) {
		return UNIX_EPOCH.AddSeconds(timestamp).ToLocalTime();
	}

	/// <summary>
	/// Mathf.PingPong moved to run between min and max: t = 0 gives min, t = |max - min| gives max,
	/// and one full swing takes 2 * |max - min| of t. When min is above max it walks downwards.
	/// </summary>
	public static float PingPong(float t, float min, float max) {
		if (max < min) {
			return min - Mathf.PingPong(t, min - max);
		}
		return min + Mathf.PingPong(t, max - min);
	}

	private static DateTime ToUtc(DateTime date) {
		return date.Kind == DateTimeKind.Utc ? date : date.ToUniversalTime();
	}
}
