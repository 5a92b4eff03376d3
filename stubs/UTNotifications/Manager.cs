// Stand-in for the UTNotifications push service: registers the device at once; a notification is tapped by a test's own call or the player's push command.
using System;
using System.Collections.Generic;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public IDictionary<string, string> userData;
    }

    public sealed class Manager
    {
        public static Manager Instance { get; private set; } = new Manager();

        public event Action<string, string> OnSendRegistrationId;
        public event Action<ReceivedNotification> OnNotificationClicked;

        /// <summary>A fresh service for each start (the handlers of an earlier run are dropped).</summary>
        public static void Reset() { Instance = new Manager(); }

        /// <summary>The service answers with this device's registration at once.</summary>
        public void Initialize(bool willHandleReceivedNotifications)
        {
            OnSendRegistrationId?.Invoke("FCM", "registration-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>A test's own call or the player's push command: the user taps a notification carrying this data.</summary>
        public static void Click(IDictionary<string, string> userData)
        {
            Instance.OnNotificationClicked?.Invoke(new ReceivedNotification { userData = userData });
        }
    }
}
