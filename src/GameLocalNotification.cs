/*
 * Manages iOS local notifications: clears them on launch and resume, and schedules reminders when
 * the app pauses.
 */
using UnityEngine;
using System;
using UnityEngine.iOS;

public class GameLocalNotification :MonoBehaviour{
	
	void Awake () {
		CleanNotification ();
	}

	void OnApplicationPause(bool paused)  
	{  
		//做一些特殊处理,退出要做的事情
		if (paused)  
		{  
			long time = LocalDatalManager.Instance.LastGiftTime;
			// Time left until the gift is ready: last gift time plus wait time minus now; e.g.
			// 1000 + 3600 - 2000 = 2600 seconds.
			float timeSpan = time + LocalDatalManager.Instance.GetGiftWaitTime() - DateTimeUtils.GetTimeStamp(true);
			Debug.Log("NotificationMessage time for gift is "+timeSpan);
			if(timeSpan > 0){
				NotificationMessage(HESingleton<Localizatron>.Instance.Translate("kGiftAcceptNotify00", null, null),System.DateTime.Now.AddSeconds(timeSpan),false);
			}

			// The two-day (172800 s) reminder is scheduled on every pause, whether or not the gift
			// notice was.
			NotificationMessage(HESingleton<Localizatron>.Instance.Translate("kNotify00", null, null),System.DateTime.Now.AddSeconds(172800),false);
		}     
		else //再次运行  
		{  
			CleanNotification ();
		}  
		
	}  

	void CleanNotification(){

		// Removes notifications already shown, then cancels those still scheduled.
		NotificationServices.ClearLocalNotifications ();
		NotificationServices.CancelAllLocalNotifications ();
	}



	public static void NotificationMessage(string message, int hour, bool isRepeatDay){
		int currentYear = System.DateTime.Now.Year;
		int currentMonth = System.DateTime.Now.Month;
		int currentDay = System.DateTime.Now.Day;
		
		// Uses today at the given hour; an hour already past is dropped by the overload below, not
		// moved to tomorrow.
		System.DateTime newDate = new System.DateTime (currentYear, currentMonth, currentDay, hour, 0, 0);
		
		NotificationMessage (message, newDate,isRepeatDay);

	}

	public static void NotificationMessage(string message,DateTime newDate, bool isRepeatDay){
		// Dates not in the future are skipped; a repeat interval of 0 fires once.
		if(newDate>System.DateTime.Now){
			NotificationServices.ScheduleLocalNotification (new LocalNotification { fireDate = newDate, alertBody = message, repeatInterval = isRepeatDay ? CalendarUnit.Day : 0 });
		}
	}
}
