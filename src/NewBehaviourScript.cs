/*
 * Bootstraps the game scene and handles its global input and lifecycle events. Start initialises
 * the ad, effect, UI, camera, battle and pooling singletons and fills the currency labels. It then
 * either resumes the tutorial or grants the daily bonus, runs idle processing once the tutorials
 * are done, and initialises the stage. Update turns clicks on the world box into a reward and maps
 * the Android back key to closing the top UI or asking to quit. Pausing or quitting saves player
 * data and schedules alarms; resuming cancels them.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        UnitySingleTon<GoogleAvMgr>.Instance.Initialize();
        UnitySingleTon<Admob>.Instance.Initialize();
        UnitySingleTon<AdFaceBook>.Instance.Initialize();
        
        UnitySingleTon<AdInterstitialHelper>.Instance.Initialize();
        UnitySingleTon<AdMovieHelper>.Instance.Initialize();

        UnitySingleTon<EffectMgr>.Instance.Initialize();
        
        /*--메니저--*/
        UnitySingleTon<UIMgr>.Instance.Initialize();
        UnitySingleTon<CameraMgr>.Instance.Initialize();
        UnitySingleTon<BattleMgr>.Instance.Initialize();
        UnitySingleTon<ObjectPooling>.Instance.Initialize();

        // UIMgr is initialised above, before its labels are written here.
        UnitySingleTon<UIMgr>.Instance.GoldLabel.text = Util.ParseString(SingleTon<PlayerMgr>.Instance.Gold);
        UnitySingleTon<UIMgr>.Instance.HonorLabel.text = SingleTon<PlayerMgr>.Instance.Honor.ToString();
        UnitySingleTon<UIMgr>.Instance.CaratLabel.text = SingleTon<PlayerMgr>.Instance.Carat.ToString();
        UnitySingleTon<UIMgr>.Instance.PlayerSoldierTeamLevelLabel.text = SingleTon<PlayerMgr>.Instance.SoldierTeamLevel.ToString();

        //퀘스트 초기화 튜토리얼 번호, 게임시작시 튜토리얼 번호가 몇인지
        if (!SingleTon<PlayerMgr>.Instance.TutorialCompare((int)TutorialType.Tuto_5))
        {
            // While Tuto_5 is not passed, the quest list cannot scroll, and only the first of
            // Tuto_1 to Tuto_5 that TutorialCompare rejects is started; the daily bonus is skipped
            // on such launches.
            UnitySingleTon<UIMgr>.Instance.Quest.ReuseScrollView.enabled = false;

            if (!SingleTon<PlayerMgr>.Instance.TutorialCompare((int)TutorialType.Tuto_1))
            {
                SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_1);
            }
            else if (!SingleTon<PlayerMgr>.Instance.TutorialCompare((int)TutorialType.Tuto_2))
            {
                SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_2);
            }
            else if (!SingleTon<PlayerMgr>.Instance.TutorialCompare((int)TutorialType.Tuto_3))
            {
                SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_3);
            }
            else if (!SingleTon<PlayerMgr>.Instance.TutorialCompare((int)TutorialType.Tuto_4))
            {
                SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_4);
            }
            else if (!SingleTon<PlayerMgr>.Instance.TutorialCompare((int)TutorialType.Tuto_5))
            {
                SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_5);
            }
        }

        //일일보너스지급
        else if (SingleTon<PlayerMgr>.Instance.GameTime.Date > SingleTon<PlayerMgr>.Instance.InitializeTime.Date)
        {
            // The daily bonus of 300 carats is given only after the tutorials are done, and only
            // when GameTime's date is later than InitializeTime's.
            SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, 300);
            SingleTon<PlayerMgr>.Instance.DailyBonusTime = SingleTon<PlayerMgr>.Instance.GameTime;
            UnitySingleTon<UIMgr>.Instance.DailyBonusPanel.SetActive(true);
        }

        //던전완료보상만 계산
        if (SingleTon<PlayerMgr>.Instance.TutorialCompare((int)TutorialType.Tuto_5))
        {
            // Idle processing runs only once the tutorial sequence is through Tuto_5, so it also
            // runs on a launch that pays the daily bonus.
            SingleTon<PlayerMgr>.Instance.IdleAction();
        }
        
        UnitySingleTon<StageMgr>.Instance.Initialize();
        
        //알림
        UnitySingleTon<AndroidManager>.Instance.AllCancelAlarm();
        SingleTon<PlayerMgr>.Instance.InitializeDailyEvent();
	}
	
	// Update is called once per frame
	void Update () 
    {
        //월드박스 터치 이벤트 체크
        if (Input.GetMouseButtonDown(0))
        {
            Ray Ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Every collider along the ray is checked, so the world box is found even behind
            // another collider, and the break pays at most one reward per click.
            RaycastHit[] Hits = Physics.RaycastAll(Ray);
            foreach (RaycastHit hit in Hits)
            {
                if (hit.collider.name == "World Box Sprite")
                {
                    UnitySingleTon<StageMgr>.Instance.WorldBoxReward();
                    break;
                }
            }
        }

        //안드로이드 백버튼 처리
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // While the box's IsBackButtonAct flag is set, the back key does nothing.
                bool isBackButtonAct = UnitySingleTon<UIMgr>.Instance.Box.IsBackButtonAct;
                if(isBackButtonAct)
                {
                    return;
                }

                // Back closes only the most recently pushed UI and hides the middle ad; with
                // nothing open, it shows the quit confirmation popup instead.
                if (SingleTon<UIActiveMgr>.Instance.UIActiveStack.Count > 0)
                {
                    UIBase ui = SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
                    ui.Close();
                    UnitySingleTon<Admob>.Instance.HideMiddle();
                }
                else
                {
                    UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText((int)CommonType.IsGameExitMessage), null, UiYesNoPopupType.ApplicationQuit);
                }
            }
        }
	}

    //백그라운드로 진입시 저장
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Going to the background saves everything and schedules alarms; coming back cancels
            // the alarms again.
            SingleTon<PlayerMgr>.Instance.AllSaveBytes(true);
            UnitySingleTon<AndroidManager>.Instance.AllSettingAlarm();
        }
        else
        {
            UnitySingleTon<AndroidManager>.Instance.AllCancelAlarm();
        }
    }

    //강제종료 및 정상종료
    void OnApplicationQuit()
    {
        SingleTon<PlayerMgr>.Instance.AllSaveBytes(true);
        UnitySingleTon<AndroidManager>.Instance.AllSettingAlarm();
    }
}
