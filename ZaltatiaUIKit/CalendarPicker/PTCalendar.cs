using System;
using Android.Content;
using Android.Provider;
using Zaltatia.UIKit;

namespace ZaltatiaUIKit.CalendarPicker
{
    public static class PTCalendar
    {
        // Adds the event to the phone's calendar. An all-day event runs from midnight UTC of its first day to midnight UTC
        // after its last day, as Android's calendar keeps them.
        public static bool AddCalendarEvent(PTContext parent, string title, string description, DateTime start, DateTime end, bool allDay)
        {
            try
            {
                if (allDay)
                {
                    start = DateTime.SpecifyKind(start.Date, DateTimeKind.Utc);
                    end = DateTime.SpecifyKind(end.Date.AddDays(1), DateTimeKind.Utc);
                }
                ContentValues values = new ContentValues();
                values.Put(CalendarContract.Events.InterfaceConsts.CalendarId, 1);
                values.Put(CalendarContract.Events.InterfaceConsts.Title, title);
                values.Put(CalendarContract.Events.InterfaceConsts.Description, description);
                values.Put(CalendarContract.Events.InterfaceConsts.Dtstart, new DateTimeOffset(start).ToUnixTimeMilliseconds());
                values.Put(CalendarContract.Events.InterfaceConsts.Dtend, new DateTimeOffset(end).ToUnixTimeMilliseconds());
                values.Put(CalendarContract.Events.InterfaceConsts.AllDay, allDay);
                values.Put(CalendarContract.Events.InterfaceConsts.EventTimezone, allDay ? "UTC" : TimeZoneInfo.Local.Id);
                return parent.ContentResolver.Insert(CalendarContract.Events.ContentUri, values) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
