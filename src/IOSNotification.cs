/*
 * Awake runs CleanNotification once per instance. The hour overload of NotificationMessage builds
 * a time for today at that hour and passes it, with the repeat flag, to the DateTime overload.
 */
using UnityEngine;

public class IOSNotification : MonoBehaviour {

    void Awake() {
        CleanNotification();
    }

    void OnApplicationPause(bool paused) {
    }

    public static void NotificationMessage(string message, int hour, bool isRepeatDay) {
        int year = System.DateTime.Now.Year;
        int mouth = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;

        System.DateTime date1 = new System.DateTime(year, mouth, day, hour, 0, 0);
        NotificationMessage(message, date1, isRepeatDay);
    }

    public static void NotificationMessage(string message, System.DateTime newDate, bool isRepeatDay) {
    }


    private void CleanNotification() {
    }
}
