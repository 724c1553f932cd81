/*
 * Bootstrap scene: it starts the Android manager, keeps the screen awake at 720x1280 fullscreen
 * and prepares the UI stack. A 0.1 second coroutine then initializes SceneMgr and picks the first
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Empty : MonoBehaviour
{
    void Start()
    {
        UnitySingleTon<AndroidManager>.Instance.Initialize();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.SetResolution(720, 1280, true);

        SingleTon<UIActiveMgr>.Instance.Initialize();

        StartCoroutine(Go());
    }

    protected virtual IEnumerator Go()
    {
        yield return new WaitForSeconds(0.1f);

        UnitySingleTon<SceneMgr>.Instance.Initialize();

        bool clause = Util.FileExists("Clause");

        // Korean-language devices without a Clause file go to the Clause scene. All other devices
        // go to DataLoad.
        if (clause == false)
        {
            SystemLanguage lan = Application.systemLanguage;

            if (lan == SystemLanguage.Korean)
            {
                UnitySingleTon<SceneMgr>.Instance.Go(SceneType.Clause);
                yield break;
            }
        }

        UnitySingleTon<SceneMgr>.Instance.Go(SceneType.DataLoad);
    }
}
