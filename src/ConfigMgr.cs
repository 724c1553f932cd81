using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Title-scene setup, the start of a multiplayer battle once the match is shown, and the player's
/// game id for customer support.
/// </summary>
public class ConfigMgr : UnitySingleTon<ConfigMgr>
{
    /// <summary>
    /// Seconds the matched line-up stays on screen before the battle starts.
    /// </summary>
    private const float MultyPlayStartDelay = 2.0f;

    private Coroutine m_MultyPlayRoutine;

    public void Initialize()
    {
        m_MultyPlayRoutine = null;
    }

    /// <summary>
    /// Starts the PvP battle against the line-up the multiplayer panel has just shown. The start
    /// waits MultyPlayStartDelay seconds, and closing the panel before then cancels it.
    /// </summary>
    public void GoMultyPlay(List<PlayerMgr.MatchUserData> enemy)
    {
        StopMultyPlayCoroutine();
        m_MultyPlayRoutine = StartCoroutine(MultyPlayStart(enemy));
    }

    public void StopMultyPlayCoroutine()
    {
        if (m_MultyPlayRoutine == null)
            return;

        StopCoroutine(m_MultyPlayRoutine);
        m_MultyPlayRoutine = null;
    }

    private IEnumerator MultyPlayStart(List<PlayerMgr.MatchUserData> enemy)
    {
        yield return new WaitForSeconds(MultyPlayStartDelay);

        // Cleared first, because closing the panel calls StopMultyPlayCoroutine.
        m_MultyPlayRoutine = null;
        UnitySingleTon<UIMgr>.Instance.MultyPlay.SetActive(false, true);

        // A bot's line-up is one of the lists of BotUserDictionary; a real opponent's is parsed
        // from its message.
        bool isUser = !SingleTon<PlayerMgr>.Instance.BotUserDictionary.ContainsValue(enemy);

        // Like a dungeon, the battle is set up behind the loading screen.
        System.Action start = () =>
        {
            UnitySingleTon<StageMgr>.Instance.SetPvp(isUser, enemy);
            UnitySingleTon<UIMgr>.Instance.Loading.SetActive(false, null);
            UnitySingleTon<UIMgr>.Instance.CancelFade();
        };

        UnitySingleTon<UIMgr>.Instance.Loading.SetActive(true, start);
    }

    /// <summary>
    /// The customer-support button. The player's game id is made on the first press and saved;
    /// every press shows it in the option panel.
    /// </summary>
    public void SendCreateUserID()
    {
        if (string.IsNullOrEmpty(SingleTon<PlayerMgr>.Instance.RalviLorUserId))
        {
            SingleTon<PlayerMgr>.Instance.RalviLorUserId = System.Guid.NewGuid().ToString("N").Substring(0, 12).ToUpper();
            SingleTon<PlayerMgr>.Instance.AllSaveBytes();
        }

        UnitySingleTon<UIMgr>.Instance.Option.SetGameIdLabel(SingleTon<PlayerMgr>.Instance.RalviLorUserId);
    }
}
