// Stand-in for Prime31's Etcetera plugin (Android local notifications): a scheduled notification gets an id and is logged; none is shown.
using UnityEngine;

namespace Prime31
{
    public class AndroidNotificationConfiguration
    {
        public long secondsFromNow;
        public string title;
        public string subtitle;
        public string tickerText;
        public bool sound;
        public bool vibrate;
        public int cancelsNotificationId = -1;

        public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
        {
            this.secondsFromNow = secondsFromNow;
            this.title = title;
            this.subtitle = subtitle;
            this.tickerText = tickerText;
        }
    }

    public static class EtceteraAndroid
    {
        private static int lastId;

        public static int scheduleNotification(AndroidNotificationConfiguration config)
        {
            lastId++;
            Debug.Log("EtceteraAndroid (stand-in): notification " + lastId + " in " + config.secondsFromNow + " s: " + config.title);
            return lastId;
        }

        /// <summary>
        /// Only logs the id. The plugin would take that notification off the schedule; here none
        /// was ever scheduled, so nothing is removed.
        /// </summary>
        public static void cancelNotification(int notificationId)
        {
            Debug.Log("EtceteraAndroid (stand-in): notification " + notificationId + " cancelled");
        }
    }
}
