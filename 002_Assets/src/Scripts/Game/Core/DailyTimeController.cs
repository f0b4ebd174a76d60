using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Day-based timing on the machine's clock: daily challenge, daily rewards, count-downs to the next day.
public class DailyTimeController
{
	static DailyTimeController instance;

	public static DailyTimeController Instance
	{
		get { return instance ?? (instance = new DailyTimeController()); }
	}

	// Whether the current time is known.
	public bool prepared
	{
		get { return true; }
	}

	// Now, in seconds since 1970-01-01 UTC.
	public long curTime
	{
		get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	}

	public long GetNowBinary()
	{
		return DateTime.Now.ToBinary();
	}

	// Calendar days from a time saved with GetNowBinary to today.
	public int DaysSincePreviousTime(long previousBinary)
	{
		return (int)(DateTime.Now.Date - DateTime.FromBinary(previousBinary).Date).TotalDays;
	}

	// Seconds until the clock next shows hour:minute.
	public uint GetNextDayLeftTime(int hour, int minute)
	{
		DateTime now = DateTime.Now;
		DateTime next = now.Date.AddHours(hour).AddMinutes(minute);
		if (next <= now)
		{
			next = next.AddDays(1);
		}
		return (uint)Math.Ceiling((next - now).TotalSeconds);
	}

	// Shows the time left until the next day, once a second.
	public IEnumerator CountDownCoroutine(Text text)
	{
		while (text != null)
		{
			text.text = TimeSpan.FromSeconds(GetNextDayLeftTime(0, 0)).ToString(@"hh\:mm\:ss");
			yield return new WaitForSeconds(1f);
		}
	}
}
