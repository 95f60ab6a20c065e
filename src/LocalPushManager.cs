/*
 * Sends and cancels local notifications through SimpleAndroidNotifications. Registration takes a
 * loosely typed argument array that supplies the title, the text and the delay in seconds.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;

public class LocalPushManager : MonoBehaviour {



    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// ローカルプッシュ通知を登録
    /// </summary>
    /// <param name="args">0:タイトル 1:通知テキスト 2:通知表示時間(秒)[0=即通知]</param>
    private void RegisterLocalNotification(object[] args)
    {
        // Arrays with fewer than three entries are ignored without a notification.
        if (args.Length < 3)
            return;
        string title = (string)args[0];
        string message = (string)args[1];
        // The third entry must be a boxed int, or the unboxing cast throws.
        int delay = (int)args[2];

        // Every notification uses Id 0, with the message also shown as the ticker text.
        var paras = new Assets.SimpleAndroidNotifications.NotificationParams
        {
            Id = 0,
            Delay = System.TimeSpan.FromSeconds(delay),
            Title = title,
            Message = message,
            Ticker = message,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Fixl,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };
        NotificationManager.SendCustom(paras);
    }

    /// <summary>
    /// ローカルプッシュ通知キャンセル
    /// </summary>
    private void CancelLocalNotification()
    {
        // Clears every notification scheduled through NotificationManager, not only those sent
        // here.
        NotificationManager.CancelAll();
    }
}
