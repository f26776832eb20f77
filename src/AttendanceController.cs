/*
 * Pays a daily attendance reward in coins: when the streak's next local calendar day is reached,
 * it increments the stored day count, shows the attendance panel and shows an alert whose callback
 * adds that day's coins. currentUTCTimeStamp must be set before CheckShowingDiary runs, because
 * both the day check and any reset read it.
 */
using UnityEngine;
using Melreza;
using System;


public class AttendanceController : Singleton<AttendanceController>{
	public int currentUTCTimeStamp;
	public TimeSpan timeZoneOffset;
	protected override void Initialize ()
	{
		base.Initialize ();

		System.TimeZone localZone = System.TimeZone.CurrentTimeZone;
		timeZoneOffset = localZone.GetUtcOffset(DateTime.Now);
	}

	public void CheckShowingDiary(){
		if(CheckOneDayPass()){
			int attendanceDay = Singleton<GameProperty>.Instance.GetAttendanceDays();
			// Once every reward row has been claimed, the streak restarts so the index computed
			// below stays inside infos.
			if(attendanceDay >= Singleton<AttendanceInfoParser>.Instance.infos.Count){
				Reset();
			}
			Singleton<GameProperty>.Instance.SetAttendanceDays(Singleton<GameProperty>.Instance.GetAttendanceDays()+ 1);
			GameObject.FindObjectOfType<UIController>().ShowAttendancePanel();
			// The day count has just been incremented, so the first day of a streak reads
			// infos[0].
			int index = Singleton<GameProperty>.Instance.GetAttendanceDays()-1;
			int reward = Singleton<AttendanceInfoParser>.Instance.infos[index].typeValue;
			string reward_text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("get_coin_by_coupon"),reward);
			Singleton<AlertViewController>.Instance.Show(reward_text,()=>{
				Singleton<GameProperty>.Instance.AddCoin(reward);
			});
		}
	}

	void Reset(){
		Singleton<GameProperty>.Instance.SetAttendanceStartTimestamp(currentUTCTimeStamp);
		Singleton<GameProperty>.Instance.SetAttendanceDays(0);
	}

	/// <summary>
	/// Compares local calendar dates with the time of day dropped; with 3 days already claimed, a
	/// gap of 2 days since the start returns false, a gap of 3 returns true, and a gap of 4 or more
	/// restarts the streak from today.
	/// </summary>
	bool CheckOneDayPass(){
		int alreadyCheckDay = Singleton<GameProperty>.Instance.GetAttendanceDays();
		// With no days claimed yet, the streak starts at the current timestamp and the first
		// reward is due at once.
		if(alreadyCheckDay == 0){
			Reset();
			return true;
		}
		DateTime startDateTime = Util.UnixTimeStampToLocalDateTime(Singleton<GameProperty>.Instance.GetAttendanceStartTimestamp());
		DateTime currentDateTime = Util.UnixTimeStampToLocalDateTime(currentUTCTimeStamp);

		DateTime startDateTimeDay = new DateTime(startDateTime.Year,startDateTime.Month,startDateTime.Day);
		DateTime currentDateTimeDay = new DateTime(currentDateTime.Year,currentDateTime.Month,currentDateTime.Day);

		TimeSpan timeSpan = currentDateTimeDay.Subtract(startDateTimeDay);
		double differDays = timeSpan.TotalDays;

		if(differDays < alreadyCheckDay){
			return false;
		}else if(differDays == alreadyCheckDay){
			return true;
		}else{
			Reset();
			return true;
		}
		
	}
	public void Test(){
		DateTime a = new DateTime(2000, 10, 20, 0, 0, 0);
		DateTime b = new DateTime(2000, 10, 21, 0, 0, 0);
		 TimeSpan ts = b.Subtract (a);
	}
}
