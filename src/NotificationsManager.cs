/*
 * Keeps local Android notifications in step with game state. NotificationsManager holds one list
 * of NotificationInstance objects, built once by Initialize. Remake clears and cancels everything
 * and then schedules each entry again, and Update re-runs Schedule on every entry about once per
 * second. Each subclass supplies a title, a description and GetTime, the seconds from now until it
 * should fire. NotificationInstance.Schedule posts it when its condition holds and that time
 * reaches the minimum, and cancels it otherwise. TrySchedule rebuilds the system notification only
 * when its id, text or absolute firing time has changed, so polling does not repost identical
 * notifications.
 */
using UnityEngine;
using Belnoren;
using System;
using System.Collections.Generic;
using Area730.Notifications;

public static class NotificationsManager
{
    /// <summary>
    /// Shared by the manager and by NotificationDate, which removes itself from this list once its
    /// date has passed.
    /// </summary>
    public static List<NotificationInstance> notifs = null;
    
    /// <summary>
    /// Countdown in seconds. When it drops below zero every entry is rescheduled and it resets to
    /// 1, so polling happens about once per second.
    /// </summary>
    static float timer = 0;

    private static bool active = false;

    public static void Initialize()
    {
        if (notifs == null)
        {
            notifs = new List<NotificationInstance>(32);
            // Fixed reminders fire after 86400 s (one day), 259200 s (3 days), 604800 s (7 days),
            // 1209600 s (14 days) and 2419200 s (28 days). The two middle numbers are localization
            // entries, and the last argument is the 3600 s drift allowed before rescheduling.
            notifs.Add(new NotificationFixed(100, 10, 86400,       "notifications",  10, 11, 3600));
            notifs.Add(new NotificationFixed(101, 10, 259200,      "notifications",  12, 13, 3600));
            notifs.Add(new NotificationFixed(102, 10, 604800,      "notifications",  14, 15, 3600));
            notifs.Add(new NotificationFixed(103, 10, 1209600,     "notifications",  16, 17, 3600));
            notifs.Add(new NotificationFixed(104, 10, 2419200,     "notifications",  18, 19, 3600));
            notifs.Add(new RelicNotification(40, 10)); // FREE RELIC
            notifs.Add(new ResetNotification(5, 10)); // DAILY REWARD RESET
            notifs.Add(new RepairNotification(90, 10)); // REPAIR BOAT
            // The last argument is the bottle slot index read by BottleSlots.TimeLeftSlot.
            notifs.Add(new BottleNotification(50, 10, 0));
            notifs.Add(new BottleNotification(51, 10, 1));
            notifs.Add(new BottleNotification(52, 10, 2));
        }
        Remake();
    }

    public static void GUIDebug()
    {
    }

    public static void Remake()
    {
        // Clearing first resets scheduled on each entry, so the Schedule calls below post every
        // notification afresh instead of comparing against earlier state.
        ClearAll();
        CancelAll();
        foreach (NotificationInstance notif in notifs)
        {
            notif.Schedule(true);
        }
    }

    public static void Update(float deltaTime)
    {
        timer -= deltaTime;

        if (timer < 0)
        {
            // Walks backwards so a NotificationDate that removes itself during Schedule does not
            // cause the next entry to be skipped.
            for (int i = notifs.Count - 1; i >= 0; i--)
            {
                notifs[i].Schedule(true);
            }
            timer = 1;
        }
    }

    /// <summary>
    /// _delay is counted from the time of this call. The id is also set on the notification so
    /// CancelOne can remove it later.
    /// </summary>
    public static void BuildCustomNotification(int _id, string _title, string _body, TimeSpan _delay)
    {
        NotificationBuilder builder = new NotificationBuilder(_id, _title, _body);

        builder.setVibrate(new long[0])
                .setAlertOnlyOnce(true)
                .setDelay(_delay)
                .setSmallIcon("ic_stat")
                .setLargeIcon("ic_launcher")
                .setAutoCancel(true)
                .setGroup("com.fendalor.sailorcats.DEFAULT")
                .setColor("#B30000")
                .setId(_id)
                	.setTitle(_title)
                	.setBody(_body);
        AndroidNotifications.scheduleNotification(builder.build());
    }

    /// <summary>
    /// Sample for building notification bearing custom content
    /// </summary>
    public static void CustomizedNotification()
    {
        int notificationId = 1;
        string notificationTitle = "New notification";
        string notificationBody = "You have some unfinished business!";
        TimeSpan delay = new TimeSpan(0, 0, 3); // 3 seconds

        NotificationBuilder builder = new NotificationBuilder(notificationId, notificationTitle, notificationBody);
        builder.setVibrate(new long[0])
                .setTicker("New notification from your app!")
                .setDefaults(-1)
                .setAlertOnlyOnce(true)
                .setDelay(delay)
                .setAutoCancel(true)
                .setGroup("Group 1")
                .setColor("#B30000"); ;

        AndroidNotifications.scheduleNotification(builder.build());

    }

    /// <summary>
    /// Sample for building repeating notification
    /// </summary>
    public static void RepetitiveNotification()
    {
        int notificationId = 1;
        string notificationTitle = "New repeating notification";
        string notificationBody = "You have some unfinished business!";

        var delay = new TimeSpan(0, 5, 0); // 5 minutes
        var repeatingInterval = new TimeSpan(0, 10, 0); // 10 minutes

        NotificationBuilder builder = new NotificationBuilder(notificationId, notificationTitle, notificationBody);
        builder.setVibrate(new long[0])
                .setDelay(delay)
                .setRepeating(true)
                .setInterval(repeatingInterval);
        AndroidNotifications.scheduleNotification(builder.build());
    }

    /// <summary>
    /// Sample for building notification using custom icons and sound
    /// </summary>
    public static void CustomIconsAndSound()
    {
        int notificationId = 1;
        string notificationTitle = "Custom icon and sound";
        string notificationBody = "You have some unfinished business!";

        TimeSpan delay = new TimeSpan(0, 5, 0); // 5 minutes

        NotificationBuilder builder = new NotificationBuilder(notificationId, notificationTitle, notificationBody);

        builder.setVibrate(new long[0])
                .setDelay(delay)
                .setSmallIcon("mySmallIcon") //Your icon resource with this name will be used as small icon in notification bar
                .setLargeIcon("myLargeIcon")
                .setSound("mySound");
        AndroidNotifications.scheduleNotification(builder.build());
    }

    /// <summary>
    /// Sample for building notification using notification name
    /// </summary>
    public static void ScheduleCreatedInEditor(string notificationName)
    {
        // Looks up a notification defined by name; a null builder means no definition matched.
        NotificationBuilder builder = AndroidNotifications.GetNotificationBuilderByName(notificationName);
        Debug.Log("#### BUILDER CREATED");

        if (builder != null)
        {
            Notification notification = builder.build();
            AndroidNotifications.scheduleNotification(notification);
            Debug.Log("#### NOTIFICATION SCHEDULED ");
        }
        else
        {
            Debug.LogError("Notification with name " + notificationName + " wasn't found");
        }
    }

    public static void CancelAll()
    {
        AndroidNotifications.cancelAll();
        // Passing true skips the per-id cancel, which cancelAll has already done, and only resets
        // local state.
        foreach (NotificationInstance notif in notifs)
        {
            notif.DeSchedule(true);
        }
    }

    public static void ClearAll()
    {
        AndroidNotifications.clearAll();
        foreach (NotificationInstance notif in notifs)
        {
            // Only the flag is reset here; pending notifications are left to CancelAll.
            notif.scheduled = false;
        }
    }

    public static void CancelOne(int _id)
    {
        AndroidNotifications.cancelNotification(_id);
    }
}

////////////////////////////////////

public class NotificationInstance
{
    /// <summary>
    /// True while a notification for this entry is taken to be pending; false makes the next
    /// TrySchedule post one.
    /// </summary>
    public bool scheduled = false;
    public int id;
    public int minimumTime;
    /// <summary>
    /// How far, in seconds, the absolute firing time may drift before TrySchedule posts again; 0
    /// unless a subclass sets it.
    /// </summary>
    public int thresholdSecondsChange;

    public float lastChange;
    const float maxLastChange = 1;

    private int prevId;
    private string prevTitle;
    private string prevDescription;
    private long prevTime;

    public NotificationInstance(int _id, int _minimumTime)
    {
        id = _id;
        minimumTime = _minimumTime;
    }

    /// <summary>
    /// Seconds from now until the notification should fire. The base value of 0 is below any
    /// positive minimum.
    /// </summary>
    public virtual long GetTime()
    {
        return 0;
    }

    public virtual int GetMinimumTime()
    {
        return minimumTime;
    }

    public virtual string GetTitle()
    {
        return string.Empty;
    }

    public virtual string GetDescription()
    {
        return string.Empty;
    }

    public virtual void Schedule(bool condition = true)
    {
        long time = GetTime();
        // A time under the minimum, including the -1 some subclasses return when there is nothing
        // to show, cancels a pending notification instead of posting one.
        if (condition && time >= GetMinimumTime())
        {
            TrySchedule(id, GetTitle(), GetDescription(), time);
        }
        else
        {
            if (scheduled)
            {
                DeSchedule();
            }
            scheduled = false;
        }
    }

    public virtual void DeSchedule(bool _done = false)
    {
        if(!_done)
            NotificationsManager.CancelOne(id);

        lastChange = maxLastChange;
        scheduled = false;
    }

    public virtual void TrySchedule(int _id, string _title, string _description, long _time)
    {
        if(Options.notificationsEnabled.content)
        {
            // Posting also requires notifications to be enabled in Options. Example for the
            // one-day fixed reminder with threshold 3600: posted when Tools.NowSeconds() is 1000,
            // it stores prevTime 87400. At 4601 the new target is 91001, a difference of 3601 s,
            // so it is posted again with the later time. A constant target, like the one
            // RelicNotification computes, never passes this check.
            if (!scheduled || _id != prevId || _title != prevTitle || _description != prevDescription || Mathf.Abs((int)(prevTime - (_time + Tools.NowSeconds()))) > thresholdSecondsChange)
            {
                
                prevId = _id;
                prevTitle = _title;
                prevDescription = _description;
                prevTime = _time + Tools.NowSeconds();

                
                // TimeSpan(0,0,seconds) takes the delay in seconds; the (int) cast limits it to
                // the int range.
                NotificationsManager.BuildCustomNotification(_id, _title, _description, new TimeSpan(0,0,(int)_time));
                
                lastChange = maxLastChange;
                scheduled = true;
            }
        }
    }
}

public class NotificationFixed : NotificationInstance
{
    int delay;

    string localizationSection;
    int localizationTitle;
    int localizationDescription;

    public NotificationFixed(int _id, int _minimumTime, int _delay, string _section, int _title, int _description, int _threshold = 0)
        :base(_id, _minimumTime)
    {
        delay = _delay;

        localizationSection = _section;
        localizationTitle = _title;
        localizationDescription= _description;

        thresholdSecondsChange = _threshold;
    }

    public override long GetTime()
    {
        return delay;
    }
    public override string GetTitle()
    {
        return Localization.GetText(localizationSection, localizationTitle, false);
    }

    public override string GetDescription()
    {
        return Localization.GetText(localizationSection, localizationDescription, false);
    }
}

public class NotificationDate : NotificationInstance
{
    long date;

    public NotificationDate(int _id, int _minimumTime, long _date, int _threshold = 0)
        : base(_id, _minimumTime)
    {
        date = _date;

        thresholdSecondsChange = _threshold;
    }

    public override long GetTime()
    {
        return date - Tools.NowSeconds();
    }

    public override string GetTitle()
    {
        return "TITLE TEST";
    }

    public override string GetDescription()
    {
        return "Body test.";
    }

    public override void Schedule(bool condition = true)
    {
        // Once the date has passed, the entry is removed from the manager list rather than
        // cancelled.
        if (GetTime() > 0)
            base.Schedule(condition);
        else
            NotificationsManager.notifs.Remove(this);
    }
}


/// ////////////////////////////////////

public class RelicNotification : NotificationInstance
{
    public RelicNotification(int _id, int _minimumTime)
        : base(_id, _minimumTime)
    {
    }
    
    public override string GetTitle()
    {
        return Localization.GetText("notifications", 21, false);
    }

    public override string GetDescription()
    {
        // nextCat packs zone and slot as zone * 4 + slot, so 9 means zone 2, slot 1.
        return Localization.GetText("notifications", 22, false).Replace("{0}", GeneralStats.zoneMetas[RelicSystem.nextCat.content / 4].boat.slots[RelicSystem.nextCat.content % 4].cat.GetName());
    }

    public override void Schedule(bool _condition = true)
    {
        // A negative nextCat means no relic is pending, so the notification is cancelled.
        base.Schedule(RelicSystem.nextCat.content >= 0);
    }

    public override long GetTime()
    {
        // Absolute due time minus now. Once it is due this goes negative, falls below the minimum
        // and cancels.
        return RelicSystem.initialPoint.content + RelicSystem.randomSecond.content - Tools.NowSeconds();
    }
}

/// ////////////////////////////////////

public class ResetNotification : NotificationInstance
{
    public ResetNotification(int _id, int _minimumTime)
        : base(_id, _minimumTime)
    {
    }

    public override string GetTitle()
    {
        return Localization.GetText("notifications", 0, false);
    }

    public override string GetDescription()
    {
        return Localization.GetText("notifications", 1, false);
    }

    public override long GetTime()
    {
        long secondsToReset = 0;

        // Seconds until the next local 12:00 or midnight. At 10:30:15 this is (11-10)*3600 +
        // (59-30)*60 + (60-15) = 5385, exactly 1:29:45.
        if (DateTime.Now.Hour < 12)
        {
            secondsToReset = ((11 - DateTime.Now.Hour) * 60 * 60) + ((59 - DateTime.Now.Minute) * 60) + (60 - DateTime.Now.Second);

        }
        else
        {
            secondsToReset = ((23 - DateTime.Now.Hour) * 60 * 60) + ((59 - DateTime.Now.Minute) * 60) + (60 - DateTime.Now.Second);

        }

        return secondsToReset;
    }

}

/// ////////////////////////////////////

public class RepairNotification : NotificationInstance
{
    /// <summary>
    /// Zone chosen by the last Schedule call. GetTime and GetDescription read it, so they depend on
    /// Schedule having run first.
    /// </summary>
    int currentSelected = -1;

    public RepairNotification(int _id, int _minimumTime)
        : base(_id, _minimumTime)
    {
    }

    public override string GetTitle()
    {
        return Localization.GetText("notifications", 8, false);
    }

    public override string GetDescription()
    {
        // Uses the name of the cat in slot 0, or notifications entry 20 when that slot is empty.
        return Localization.GetText("notifications", 9, false).Replace("{0}", GeneralStats.zoneMetas[currentSelected].boat.slots[0].cat != null ? GeneralStats.zoneMetas[currentSelected].boat.slots[0].cat.GetName() : Localization.GetText("notifications", 20, false));
    }

    public override long GetTime()
    {
        return currentSelected >= 0 && Fishing.GetZoneProg(currentSelected) <= 0 ? Fishing.GetZoneTimeLeft(currentSelected) : -1;
    }

    public override void Schedule(bool _force = false)
    {
        int selected = -1;
        int time = int.MaxValue;
        // Picks the unlocked zone with the shortest time left, among zones whose progress is at or
        // below 0 and whose time exceeds the minimum. time starts at int.MaxValue so the first
        // qualifying zone is taken. If no zone qualifies, selected stays -1 and the notification
        // is cancelled.
        for (int i = 0; i < GeneralStats.GetZonesUnlocked(); i++)
        {
            int timeLeft = Fishing.GetZoneProg(i) <= 0 ? Fishing.GetZoneTimeLeft(i) : -1;
            if (timeLeft > GetMinimumTime() && timeLeft < time)
            {
                selected = i;
                time = timeLeft;
            }
        }
        currentSelected = selected;

        base.Schedule(selected >= 0);
    }
}

/// ////////////////////

public class BottleNotification : NotificationInstance
{
    int index;

    public BottleNotification(int _id, int _minimumTime, int _index)
        : base(_id, _minimumTime)
    {
        index = _index;
    }

    public override string GetTitle()
    {

        return Localization.GetText("notifications", 4, false);

    }
    public override string GetDescription()
    {

        return Localization.GetText("notifications", 5, false);
    }
    public override long GetTime()
    {
        // Returns -1 when no BottleSlots instance exists, which cancels the notification.
        return BottleSlots.instance != null ? BottleSlots.instance.TimeLeftSlot(index) : -1;
    }
    public override void Schedule(bool _force = false)
    {
        // Ignores the argument, so the time check alone decides.
        base.Schedule(true);
    }
}
