/*
 * Runs the title scene: it starts the background music, loads config and player data, sets the
 * language, initialises GPGSMgr, and then moves on. The game scene loads at once if the story was
 * already seen; otherwise the story scene loads after 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class Title : MonoBehaviour
{
    UILabel m_LoadingLabel;
    int cnt = 0;
    float fadeSpeed = 1.0f;
    UITitlePopup TitlePopup;

    bool titleOn = false;
    bool fade = false;
    virtual protected IEnumerator Go()
    {
        yield return new WaitForSeconds(0.1f);
        // Each run waits 0.1 s and shows one more dot than the last, e.g. the third run shows
        // "Loading..."; cnt is never reset.
        cnt++;

        string str = string.Empty;
        for (int i = 0; i < cnt; i++)
        {
            str += ".";
        }

        m_LoadingLabel.text = "Loading" + str;
    }

    void Awake()
    {
        UnitySingleTon<SoundMgr>.Instance.PlayBG();

        m_LoadingLabel = GameObject.Find("Loading Label").GetComponent<UILabel>();
        m_LoadingLabel.text = "Loading";


    }

    // Use this for initialization
    void Start()
    {
        UnitySingleTon<ConfigMgr>.Instance.Initialize();
        SingleTon<PlayerMgr>.Instance.Initialize();

        //처음 시작 유저라면 기본 값 설정
        bool firstcheck = SingleTon<PlayerMgr>.Instance.CreateDefaultData();

        // Saved data is loaded only when CreateDefaultData returns false; if loading "UserData"
        // throws, the error is logged and "RData" is loaded instead.
        if (!firstcheck)
        {
            byte[] data = Util.FileToByteArray("UserData");
            bool loadcheck = true;

            try
            {
                SingleTon<PlayerMgr>.Instance.AllLoad(data);
            }
            catch (System.Exception ex)
            {
                loadcheck = false;
                Log.Error(ex.Message);
            }

            if (!loadcheck)
            {
                byte[] data2 = Util.FileToByteArray("RData");
                SingleTon<PlayerMgr>.Instance.AllLoad(data2);
                Debug.Log("RData Load..");
            }
        }

        SingleTon<DBMgr>.Instance.LoadLocalizing();
        // The language comes from the loaded player data, so this call must follow the load above.
        SingleTon<DBMgr>.Instance.LanguageSetting((Language)SingleTon<PlayerMgr>.Instance.Language);
        SingleTon<GPGSMgr>.Instance.InitializeGPGS();
        TitlePopup = new UITitlePopup();
        TitlePopup.Initialize();

        NextSceneGo();
    }
    
    void NextSceneGo()
    {
        // titleOn lets the scene change start only once.
        if (titleOn)
        {
            return;
        }

        // 던전으로 이동
        SingleTon<GPGSMgr>.Instance.LoginGPGS((success) => { });
        if (SingleTon<PlayerMgr>.Instance.Story == 1)
        {
            UnitySingleTon<SceneMgr>.Instance.Go(SceneType.Game, true);
        }
        else
        {
            LeanTween.delayedCall(1.5f, () => 
                {
                    UnitySingleTon<SceneMgr>.Instance.Go(SceneType.Story, true);
                }
            );
        }

        titleOn = true; 
    }
    
    void OnDestroy()
    {
        Debug.Log(this.name + "destroy");
    }
}
