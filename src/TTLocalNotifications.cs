/*
 * Replaces the app's scheduled Android local notifications when the first instance wakes. That
 * instance persists across scenes and runs Init, which clears delivered notifications, cancels the
 * four fixed ids and schedules them again. Any exception is logged rather than thrown. Static
 * wrappers make the calls on a Java plugin class, and both cancelling and scheduling do nothing on
 * platforms other than Android.
 */
using UnityEngine;

public class TTLocalNotifications : MonoBehaviour {

    public static TTLocalNotifications Instance;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            
            Init();
        }
        else
        {
            // A later copy is destroyed at once, so Init and its rescheduling run only for the
            // first instance.
            DestroyImmediate(gameObject);
        }
    }

    void Init()
    {
        Debug.Log(">>>> Will cancel and schedule new notifications");
        try
        {
            CancelAllLocalNotifications();
            
            ScheduleLocalNotifications();
        }
        catch (System.Exception e)
        {
            Debug.LogError("TTLocalNotifications init error - " + e.Message);
        }
    }

    void CancelAllLocalNotifications()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ClearReceivedNotifications();

            CancelPendingNotification(LN_ID_1);
            CancelPendingNotification(LN_ID_2);
            CancelPendingNotification(LN_ID_3);
            CancelPendingNotification(LN_ID_4);
        }
    }

    void ScheduleLocalNotifications()
    {
        const int notificationColor = 0xF2AF3F;
    
        string nt1 = RenleDex.SL.NOTIFICATION_TEXT_1;
        string nt2 = RenleDex.SL.NOTIFICATION_TEXT_2;
    
        // With MS1DAY at 86,400,000 ms, the notifications fire after 1, 3, 7 and 21 days. The last
        // two pass a 28-day repeatInterval, and the first two pass -1.
        long delay1 = MS1DAY;
    
        if (RenleDex.TTConfig.LOCAL_NOTIFICATION_TEST)
        {
            // Test mode shrinks the base unit to 18,000 ms, which gives 18 s, 54 s, 126 s and 378
            // s, with a 504 s repeatInterval.
            delay1 = 18000;
        }
        
        string largeIconResource = null;
        
        ScheduleNotification (LN_ID_1, delay1, "RenleDex", nt1, "RenleDex", true, false, false, largeIconResource, LOCAL_NOTIFICATION_ICON, notificationColor, -1);
        ScheduleNotification (LN_ID_2, 3 * delay1, "RenleDex", nt2, "RenleDex", true, false, false, largeIconResource, LOCAL_NOTIFICATION_ICON, notificationColor, -1);
        
        ScheduleNotification (LN_ID_3, 7 * delay1, "RenleDex", nt1, "RenleDex", true, false, false, largeIconResource, LOCAL_NOTIFICATION_ICON, notificationColor, 28 * delay1);
        ScheduleNotification (LN_ID_4, 21 * delay1, "RenleDex", nt2, "RenleDex", true, false, false, largeIconResource, LOCAL_NOTIFICATION_ICON, notificationColor, 28 * delay1);
    }

    #region Shared plugin

    const string LOCAL_NOTIFICATION_ICON = "notification_icon";

    /// <summary>
    /// C# constants may refer to ones declared below them; this chain gives 60,000 ms per minute,
    /// 3,600,000 per hour and 86,400,000 per day, all as longs.
    /// </summary>
    const long MS1DAY = 24 * MS1HOUR;
    const long MS1HOUR = 60 * MS1MIN;
    const long MS1MIN = 60 * 1000L;

    /// <summary>
    /// Because the ids are fixed, each launch can cancel exactly the notifications an earlier
    /// launch scheduled.
    /// </summary>
    const int LN_ID_1 = 7701;
    const int LN_ID_2 = 7702;
    const int LN_ID_3 = 7703;
    const int LN_ID_4 = 7704;

    private static void ClearReceivedNotifications()
    {
        using(AndroidJavaClass notificationClass = new AndroidJavaClass(PLUGIN_CLASS_NAME))
        {
            notificationClass.CallStatic("ClearReceivedNotifications");
        }
    }

    private static void CancelPendingNotification(int id)
    {
        using(AndroidJavaClass notificationClass = new AndroidJavaClass(PLUGIN_CLASS_NAME))
        {
            notificationClass.CallStatic("CancelPendingNotification", id);
        }
    }

    private static void ScheduleNotification(
        int id,
        long delayMs,
        string title,
        string message,
        string ticker,
        bool sound,
        bool vibrate,
        bool lights,
        string largeIconResource,
        string smallIconResource,
        int bgColor,
        long repeatInterval)
    {
        // Only this wrapper checks the platform itself; the clear and cancel wrappers rely on
        // CancelAllLocalNotifications having checked it.
        if (Application.platform == RuntimePlatform.Android)
        {
            using(AndroidJavaClass notificationClass = new AndroidJavaClass(PLUGIN_CLASS_NAME))
            {
                // The app's package identifier is passed with the other arguments, in the order
                // the Java method takes them.
                string pkgName = Application.identifier;
            
                notificationClass.CallStatic("ScheduleNotification", id, delayMs, title, message, ticker, sound, vibrate, lights, largeIconResource, smallIconResource, bgColor, pkgName, repeatInterval);
            }
        }
    }

    private const string PLUGIN_CLASS_NAME = "dalvelor.com.ttlocalnotifications.TTLocalNotifications";
    
    #endregion
}
