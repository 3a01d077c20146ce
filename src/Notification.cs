/*
 * Schedules a local alarm for the daily reward. The alarm is set for the time left until 24 hours
 * after the saved dailyRewardDate. It is set a full day ahead when that point has passed or the
 * date won't parse, and nothing is scheduled when no date is saved.
 */
using UnityEngine;
using System;
using PriveLio;

public static class Notification 
{
    private static double REWARD_TIME = 86400;

    public static void Register(bool enableSound = false)
    {
        double rewardSec = REWARD_TIME;
        string strRewardDate = PlayerPrefs.GetString("dailyRewardDate", "none");

        if (strRewardDate == "none")
        {
            return;
        }

        DateTime rewardDate = new DateTime();
        DateTime currentDate = DateTime.UtcNow;
        TimeSpan span;

        if (DateTime.TryParse(strRewardDate, out rewardDate))
        {
            span = currentDate - rewardDate;
        }
        else
        {
            span = currentDate - currentDate.AddDays(-1);
        }

        if (span.Days >= 1)
        {
            rewardSec = REWARD_TIME;
        }
        else
        {
            // Example: a reward date 20 hours ago gives 86400 - 72000 = 14400 s, four hours from
            // now.
            rewardSec = REWARD_TIME - span.TotalSeconds;
            if (rewardSec < 0)
            {
                rewardSec = 0;
            }
        }

        // 타임존 구하기
        TimeSpan timezone = (DateTime.UtcNow - DateTime.Now);
        string title = "Word Search Bible +";

        string message = "Hurry up to get the daily hints! Limited Time Offer! 7 Days available only!";

        DateTime date = DateTime.UtcNow;
        // Subtracting the UTC-minus-local offset turns the UTC time into local time, so the alarm
        // date is local.
        date = date.Add(-timezone);
        date = date.AddSeconds(rewardSec);

        string key = "DAILY_REWARD_KEY";

        Alarm.Register(key, title, message, date);
    }

    public static void UnRegister()
    {
        Alarm.AllUnregister();
    }
}
