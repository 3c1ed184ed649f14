/*
 * Test buttons schedule one local notification titled Test after 5, 30 or 120 seconds, or clear
 * all notifications.
 */
using UnityEngine;

public class PlatformTestLocalNotification : MonoBehaviour
{
    public void ScheduleNotification5000ms()
    {
        ScheduleNotification(1, 5000);
    }

    public void ScheduleNotification30000ms()
    {
        ScheduleNotification(2, 30000);
    }

    public void ScheduleNotification120000ms()
    {
        ScheduleNotification(3, 120000);
    }

    private void ScheduleNotification(int id, int afterMs)
    {
        // The id appears only in the body text; the platform receives title, body and delay in
        // milliseconds.
        Platform.instance.RegisterSingleNotification("Test", string.Format("ID: {0}, {1} ms after", id, afterMs), afterMs);
    }

    public void ClearNotification()
    {
        Platform.instance.ClearAllNotifications();
    }
}
