/*
 * Push notification services indexed 0 to 3, with APNS as the zero default.
 */
namespace UTNotifications
{
    public enum PushNotificationsProvider
    {
        APNS = 0,
        FCM = 1,
        ADM = 2,
        WNS = 3
    }
}
