/*
 * Bridges the Unity game to Android Java code for local reward notifications and in-app purchases.
 * Initialize must run first, because it fetches the current activity and creates the alarm
 * receiver object that every alarm and purchase call goes through. A purchase sets a busy flag
 * that blocks further purchases. The flag is cleared when a consume or purchase callback reports
 * "Fail", or after a consume succeeds. A successful consume turns the returned amount into carats,
 * credits the player and shows the reward popup.
 */
using UnityEngine;

public class AndroidManager : UnitySingleTon<AndroidManager> {

    AndroidJavaObject Activity;

    AndroidJavaObject AlarmActivity;

	/// <summary>
	/// True while a purchase is in flight; PurchaseIAB ignores calls while it is set.
	/// </summary>
	bool IABStage;

	private int m_num;

	/// <summary>
	/// Values are passed to the Java side as integer ids, so each alarm kind keeps its own id for
	/// CancelAlarm.
	/// </summary>
	public enum Alarm {
		None,
		BonusBox,
		DailyBonus24Hour,
		DailyBonus48Hour,
		DailyBonus72Hour
	}

	public void Initialize() {
		IABStage = false;
		var androidclass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		
		Activity = androidclass.GetStatic<AndroidJavaObject> ("currentActivity");

		AlarmActivity = new AndroidJavaObject ("com.zenvafen.notification.AlarmReceiver");
	}

    public void AllSettingAlarm()
    {
        // A player Alarm setting of 1 skips all scheduling.
        if(SingleTon<PlayerMgr>.Instance.Alarm == 1)
        {
            return;
        }

		// Only a box time still ahead of the game clock is scheduled; remaining seconds are
		// truncated, so 90.7 becomes 90.
		if(SingleTon<PlayerMgr>.Instance.LastFreeBoxTime > SingleTon<PlayerMgr>.Instance.GameTime)
		{
			var diff = (SingleTon<PlayerMgr>.Instance.LastFreeBoxTime - SingleTon<PlayerMgr>.Instance.GameTime);
			int second = (int)diff.TotalSeconds;

			StartAlarm ((int)Alarm.BonusBox, SingleTon<DBMgr>.Instance.GetText (1000000908), SingleTon<DBMgr>.Instance.GetText (1000000909), second);
		}

        // Delays in seconds: 86400, 172800 and 259200.
        int day = 24 * 60 * 60;
        int day2 = (24 * 60 * 60) * 2;
        int day3 = (24 * 60 * 60) * 3;
        
        StartAlarm((int)Alarm.DailyBonus24Hour, SingleTon<DBMgr>.Instance.GetText(1000000910), SingleTon<DBMgr>.Instance.GetText(1000000911), day);
        StartAlarm((int)Alarm.DailyBonus48Hour, SingleTon<DBMgr>.Instance.GetText(1000000910), SingleTon<DBMgr>.Instance.GetText(1000000911), day2);
        StartAlarm((int)Alarm.DailyBonus72Hour, SingleTon<DBMgr>.Instance.GetText(1000000910), SingleTon<DBMgr>.Instance.GetText(1000000911), day3);
    }

    public void AllCancelAlarm()
    {
        CancelAlarm((int)Alarm.BonusBox);
        CancelAlarm((int)Alarm.DailyBonus24Hour);
        CancelAlarm((int)Alarm.DailyBonus48Hour);
        CancelAlarm((int)Alarm.DailyBonus72Hour);
    }

    void StartAlarm(int index, string title, string label, int second)
    {
        AlarmActivity.CallStatic("startAlarm", index, title, title, label, second);
    }

    void CancelAlarm(int index)
    {
        AlarmActivity.CallStatic("CancelAlarm", index);
    }

	public void PurchaseIAB(int num) {
		if (IABStage)
			return;

		Log.Debug ("PurchaseIAB " + num);

		m_num = num;
		Activity.Call ("purchaseIAB", num);
		IABStage = true;
		
	}

	/// <summary>
	/// Receives "Fail" or a numeric amount; int.Parse throws on any other text.
	/// </summary>
	public void ConsumeFinishedListener(string result) {
		if (result == "Fail") {
			Log.Debug ("ConsumeFinishedListener : " + result);
			IABStage = false;
			return;
		}
		
		int num = int.Parse (result);
		int carat = 0;

		// For example, 5500 maps to 561 carats; an unlisted amount leaves carat at 0, which is
		// still credited.
		switch (num) {
		case 1100:
			carat = 110;
			break;
		case 5500:
			carat = 561;
			break;
		case 11000:
			carat = 1155;
			break;
		case 33000:
			carat = 3630;
			break;
		case 55000:
			carat = 6325;
			break;
		case 99000:
			carat = 13200;
			break;
		}
		
		SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, carat);
		
		UIBox.RewardInfo reward = new UIBox.RewardInfo(0, 0, carat, 0);
		UnitySingleTon<UIMgr>.Instance.Box.BoxRewardAction (UIBoxRewardState.SingleCarat, reward);
		UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive (true, SingleTon<DBMgr>.Instance.GetText (1000000098));
		
		IABStage = false;
		
		Log.Debug ("ConsumeFinishedListener : " + result);
	}

	public void PurchaseFinishedListener(string result) {
		if (result == "Fail") {
			// On success the busy flag stays set here.
			IABStage = false;
			return;
		}

		Log.Debug ("PurchaseFinishedListener : " + result);
	}

	public void ActivityResult(string result) {
		Log.Debug ("ActivityResult : " + result);
	}
}
