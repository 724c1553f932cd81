/*
 * Loads scenes by a SceneType key through a coroutine and tracks which scene is current. Go starts
 * StartLoad, which waits briefly, begins an asynchronous load and sets NowScene. When activation
 * is held back, the load pauses, Update stops the coroutine, and SetAllowSceneActivation can later
 * release the waiting scene. StartQuit runs a separate coroutine that saves, sets alarms and kills
 * the process.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.SceneManagement;

public sealed class SceneMgr : UnitySingleTon<SceneMgr>
{
    private Dictionary<SceneType, string> m_SceneInfo;
    private Coroutine m_routine;

    private bool IsDone;

    private AsyncOperation async_operation;

    public LeanTweenType TweenType = LeanTweenType.linear;
    public SceneType NowScene { get; private set; }


    public bool Initialize()
    {
        m_SceneInfo = new Dictionary<SceneType, string>();
        m_SceneInfo.Add(SceneType.Empty, "00.Empty");
        m_SceneInfo.Add(SceneType.Clause, "00.ClauseScene");
        m_SceneInfo.Add(SceneType.DataLoad, "00.DataLoad");
        m_SceneInfo.Add(SceneType.Title, "01.TitleScene");
        m_SceneInfo.Add(SceneType.Story, "02.StoryScene");
        m_SceneInfo.Add(SceneType.Game, "03.GameScene");
        return true;
    }

    void Update()
    {
        if (async_operation == null)
            return;

        if (IsDone)
        {
            IsDone = false;
            StopCoroutine(m_routine);
        }
    }

    public void SetAllowSceneActivation(bool allowSceneActivation)
    {
        if (async_operation == null)
            return;

        async_operation.allowSceneActivation = allowSceneActivation;
    }

    /// <summary>
    /// 씬을 이동시켜준다.(이동할 씬, 씬변경 동작여부)
    /// </summary>
    public void Go(SceneType next, bool allowSceneActivation = true)
    {
        // The handle is kept so Update can stop this coroutine once the load reaches its ready
        // point.
        m_routine = StartCoroutine(StartLoad(next, allowSceneActivation));
    }

    public IEnumerator StartLoad(SceneType next, bool allowSceneActivation)
    {
        yield return new WaitForSeconds(0.1f);

        async_operation = SceneManager.LoadSceneAsync(m_SceneInfo[next]);

        async_operation.allowSceneActivation = allowSceneActivation;

        while (!async_operation.isDone)
        {
            // Unity holds progress at 0.9 while allowSceneActivation is false, and isDone stays
            // false. This branch marks the load ready and sets NowScene before Update stops the
            // coroutine; NowScene is also set after the loop for loads that finish.
            if (async_operation.progress == 0.9f)
            {
                IsDone = true;
                NowScene = next;
            }

            yield return null;
        }
        NowScene = next;
    }

    /// <summary>
    /// 게임을 종료한다.
    /// </summary>
    public void StartQuit(bool isSave = true)
    {
        StartCoroutine(Quit(isSave));
    }

    public IEnumerator Quit(bool isSave)
    {
        yield return new WaitForEndOfFrame();

        // Saving comes before the kill below, which ends the process at once.
        if (isSave)
        {
            SingleTon<PlayerMgr>.Instance.AllSaveBytes(true);
        }

        UnitySingleTon<AndroidManager>.Instance.AllSettingAlarm();

        Application.CancelQuit();
        Log.Error("IEnumerator Quit()");
        Process.GetCurrentProcess().Kill();
    }
}
