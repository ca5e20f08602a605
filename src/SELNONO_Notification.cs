using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;

public class SELNONO_Notification : MonoBehaviour
{
	// Если нам необходимо будет отменить задачу уведомления по какой то причине используем Singelton
	private static SELNONO_Notification _instance;

	private DateTime _dateTime;

	private string _id_notification = "timeLeft";
	private string _message = "Enemies are attacking! There is almost no hope!";

	void Start()
	{
		// так же как и в SaveLoadIAP проверяем если уже существует наш экземпляр-задача уведомления - уничтожаем старый
		if( _instance != null) 
		{
			// A later copy removes its own object, so the first instance keeps running across
			// scene loads.
			Destroy(gameObject);
			return;
		}

		_instance = this;
		DontDestroyOnLoad(this);

		// Случайно выбираем сообщение для уведомления
		switch ( UnityEngine.Random.Range( 1, 4 ) ) {
		case 1:
			_message = "Enemies are attacking! There is almost no hope!";
			break;
		case 2:
			_message = "Come and earn some coins...";
			break;
		case 3:
			_message = "The battle is coming, near. You need ...";
			break;
		}
	}  // END of Method Start()

	// Seek if there is a saved task notification 
	private void Inspection_TimeLeft(){
		if (!PlayerPrefs.HasKey (_id_notification)) {
			ScheduleCustom();
		
		} else {
			int _id_Out = PlayerPrefs.GetInt (_id_notification);
			Debug.Log ("-------" + " Какой ID Глушим из Памяти " + "------->" + _id_Out);
			NotificationManager.Cancel (_id_Out);
			ScheduleCustom();
		}
	}
	
	public void ScheduleCustom()
	{
		// пушим в 19-15 через три дня, если время не изменено удаленно

		// приводим к значению по умолчанию
		int hh = 19;

		// использую из Remote Settings - время в часах для пуша - можно менять удаленно
		int _hh = RemoteSettings.GetInt("notificationTime_Hours", 19);
		// Only hours 2 to 19 are accepted; 0, 1, 20 and later, or negatives, keep the default 19.
		if (_hh > 1 && _hh < 20)
			hh = _hh;
		
		int mm = 15;
		
		// использую из Remote Settings  - минут для задачи уведомления - можно менять удаленно
		int _mm = RemoteSettings.GetInt("notificationTime_Minutes", 15); 
		// Only minutes 2 to 58 are accepted; any other value keeps 15.
		if (_mm > 1 && _mm < 59)
			mm = _mm;
		
		Debug.Log("-------" + " Время из Remote Settings  " + "------->" + " " + hh + ":" + mm + " " + "---");
		
		// Устанавливаем время в которое придет уведомление
		DateTime _datetime_set_3 = new DateTime (DateTime.Now.Year , DateTime.Now.Month, DateTime.Now.Day , hh, mm, 0);
		// Увеличиваем на три дня
		_datetime_set_3 = _datetime_set_3.AddDays (3); 
		// Находим разницу между заплпнирванным временем и временем выхода из игры
		TimeSpan delay = _datetime_set_3 - DateTime.Now;
		
		// Delay runs from now to the set time three calendar days ahead, so it depends on the exit
		// hour: leaving at 21:00 with 19:15 gives 2 days 22 h 15 min.
		NotificationParams notificationParams = new NotificationParams
		{
			Id = UnityEngine.Random.Range (0, int.MaxValue),
			Delay = delay,
			Title = "The Archers 2",
			Message = _message,
			Ticker = "The Archers 2",
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = NotificationIcon.Message,
			SmallIconColor = new Color(0, 0.5f, 0),
			LargeIcon = "app_icon"
		};
		
		NotificationManager.SendCustom(notificationParams);
		
		// Only the last ID is stored, so it must be cancelled before a new one is scheduled or the
		// earlier reminder can no longer be cancelled.
		PlayerPrefs.SetInt (_id_notification, notificationParams.Id );
		
		Debug.Log("------------"+" Задача на уведомление установленна" + " " + "--------" + "дата>" + delay + "------- ID " 
		          + "------>"+ notificationParams.Id + "  " + "---- Mesage "+ "----->" + _message);
		
	}   // END of Method Schedule
	
	// когда приложение свернулось, пора запланировать уведомление
	void OnApplicationFocus(bool hasFocus)
	{
		// Any focus change cancels the stored reminder first, so returning to the game removes it
		// and leaving twice never leaves two pending.
		ClearSchedule();
		if (!hasFocus)
		{
			PlanningNotification();
		}
	}
	
	void PlanningNotification()
	{
		Inspection_TimeLeft();
	}   // END of Metod PlaningNotifi


	// при смене фокуса приложения чистим сохраненную задачу уведомления
	private void ClearSchedule()
	{
		// отменяем уведомление и удаляем его ID из памяти
		if ( PlayerPrefs.HasKey(_id_notification) ){
			// Cancel before deleting the key, since the key holds the only copy of the ID.
			NotificationManager.Cancel(PlayerPrefs.GetInt(_id_notification));
			PlayerPrefs.DeleteKey( _id_notification );
		}

	}  // END of metod ClearSchedule()

	//******************************************************************************
	// Статические методы можно использовать когда необходимо вызвать из другого события уведомление, например гибели юнита
	//******************************************************************************

	// мы запланировали уведомление - работаем с таймером
	public static void ScheduleNotification(float delayMinutes, string message)
	{
		_instance._message = message;
		_instance._dateTime = DateTime.Now.AddMinutes(delayMinutes);

	}   // END of static metod ScheduleNotifi



}  // END CLASS SELNONO_Notification
