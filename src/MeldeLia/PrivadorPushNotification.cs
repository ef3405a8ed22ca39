/*
 * Registers this app with the OneSignal push notification service when the component starts,
 * passing an app id, a Google project number and a static callback for incoming notifications.
 */
using UnityEngine;

namespace MeldeLia
{
    public class PrivadorPushNotification : MonoBehaviour {
        void Start () {
            OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
        }
    
        // Callback Function
        private static void HandleNotification(string message, System.Collections.Generic.Dictionary<string, object> additionalData, bool isActive) {		
    
        }
    }
}
