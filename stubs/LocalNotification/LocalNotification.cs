// Stand-in for Agasper's Android local notifications (LocalNotification): scheduled notifications kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public class Notification
    {
        public int id;
        public DateTime time;   // fire time, UTC
        public string title, message;
    }

    /// <summary> The scheduled notifications, for the host and tests; a new one with the same id replaces the old. </summary>
    public static readonly List<Notification> Scheduled = new List<Notification>();

    static LocalNotification() { Engine.OnReset += Scheduled.Clear; }

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
    {
        CancelNotification(id);
        Scheduled.Add(new Notification { id = id, time = DateTime.UtcNow.AddSeconds(delay), title = title, message = message });
        Debug.Log($"LocalNotification: #{id} in {TimeSpan.FromSeconds(delay)}: {title}: {message}");
    }

    public static void CancelNotification(int id) => Scheduled.RemoveAll(n => n.id == id);
}
