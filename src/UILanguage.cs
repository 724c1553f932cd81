/*
 * Builds a language picker from the "Language Panel" hierarchy and keeps its radio sprites in step
 * with the language stored on PlayerMgr. Initialize scans the panel's transforms once. It wires
 * the close sprite and turns each "Lang_<n>" node into a LangGroup whose click callback is
 * ChangeLanguage. ChangeLanguage and SetActive(true) both walk the same group list, selecting the
 * group whose language equals the stored one and clearing the rest. Initialize must run first,
 * since the other methods read the cached panel, label and group list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILanguage : UIBase
{
    /// <summary>
    /// Name prefix that marks a language entry; the text after it must be the integer value of a
    /// Language member.
    /// </summary>
    private readonly string Compare = "Lang_";

    private UIPanel m_ObjectPanel;
    private UILabel m_TitleLabel;
    private List<LangGroup> m_Group;

    public Language SelectLanguage;

    public override bool Initialize()
    {
        MainPanel = GameObject.Find("Language Panel").GetComponent<UIPanel>();

        m_Group = new List<LangGroup>();
        // Walks the panel and its active descendants in one pass; a node is tested both by the
        // switch and by the prefix check below.
        foreach (Transform child in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (child.name)
            {
                case "Object Panel":
                    m_ObjectPanel = child.gameObject.GetComponent<UIPanel>();
                    break;
                case "Title Label":
                    m_TitleLabel = child.gameObject.GetComponent<UILabel>();
                    break;
                case "Esc Sprite":
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
            }

            // 언어 세팅
            if (child.name.StartsWith(Compare))
            {
                // The suffix is parsed as an int, so "Lang_3" becomes (Language)3, and a
                // non-numeric suffix makes int.Parse throw. The entry's first child must hold the
                // name label and its second child the radio sprite.
                int index = int.Parse(child.name.Remove(0, Compare.Length));
                Language language = (Language)index;
                UILabel countryLabel = child.GetChild(0).GetComponent<UILabel>();
                UISprite sprite = child.GetChild(1).GetComponent<UISprite>();
                LangGroup langGroup = new LangGroup(language, countryLabel, sprite);
                // Passing ChangeLanguage here is what routes radio clicks back to this panel.
                langGroup.Initialize(ChangeLanguage);
                m_Group.Add(langGroup);
            }
        }

        // The panel starts hidden; SetActive(true) is what shows it.
        MainPanel.gameObject.SetActive(false);
        IsInitialize = true;
        return IsInitialize;
    }

    /// <summary>
    /// Does nothing when the requested language is already current. Otherwise the matching group is
    /// selected and PlayerMgr is told to switch. If no group carries that language, every group is
    /// cleared and no switch happens, because the PlayerMgr call sits inside the match.
    /// </summary>
    public void ChangeLanguage(Language lang)
    {
        if ((int)lang == SingleTon<PlayerMgr>.Instance.Language)
            return;

        for (int i = 0; i < m_Group.Count; i++)
        {
            LangGroup group = m_Group[i];
            if (group.Language == lang)
            {
                group.Select();
                SingleTon<PlayerMgr>.Instance.ChangeLanguage(lang);
            }
            else
            {
                group.Clear();
            }
        }
    }

    /// <summary>
    /// Opening refreshes every radio sprite from the stored language, then shows the panel. It
    /// grows the object panel from zero scale to full over 0.3 seconds times PlayerMgr's time scale
    /// and pushes this panel on the UI stack. Closing pops the top of that stack, so it expects
    /// this panel to be on top. Always returns true.
    /// </summary>
    public bool SetActive(bool isActive)
    {
        if (isActive)
        {
            for (int i = 0; i < m_Group.Count; i++)
            {
                LangGroup group = m_Group[i];
                if ((int)group.Language == SingleTon<PlayerMgr>.Instance.Language)
                {
                    group.Select();
                }
                else
                {
                    group.Clear();
                }
            }

            MainPanel.gameObject.SetActive(isActive);
            m_ObjectPanel.transform.localScale = Vector3.zero;
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();
        }

        return true;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Only the close sprite is wired to this handler.
    /// </summary>
    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Esc Sprite":
                SetActive(false);
                break;
        }
    }

    /// <summary>
    /// One row of the picker: a label showing the language's own name and a radio sprite that
    /// reports clicks for its language.
    /// </summary>
    public class LangGroup
    {
        private UILabel m_CountryLabel;
        private UISprite m_RadioSprite;
        private Action<Language> m_Action;
        public Language Language;

        public LangGroup(Language language, UILabel label, UISprite sprite)
        {
            Language = language;
            m_CountryLabel = label;
            m_RadioSprite = sprite;

            string str = string.Empty;
            // Each language is shown in its own script; a value not listed here leaves the label
            // empty.
            switch (language)
            {
                case Language.KR:
                    str = "한국어";
                    break;
                case Language.US:
                    str = "English";
                    break;
                case Language.JA:
                    str = "日本語";
                    break;
                case Language.FR:
                    str = "Français";
                    break;
                case Language.RU:
                    str = "Русский";
                    break;
                case Language.PT:
                    str = "Português";
                    break;
                case Language.DE:
                    str = "Deutsch";
                    break;
                case Language.ES:
                    str = "Español";
                    break;
                case Language.TH:
                    str = "ไทย";
                    break;
                case Language.IT:
                    str = "Italiano";
                    break;
                case Language.ID:
                    str = "Bahasa Indonesia";
                    break;
                case Language.VI:
                    str = "Tiếng Việt";
                    break;
                case Language.ZH_T:
                    str = "中文(繁體)";
                    break;
                case Language.ZH_S:
                    str = "中文(简体)";
                    break;
            }
            m_CountryLabel.text = str;
            // Clicks arrive on the radio sprite's object, and the handler checks that object's
            // name.
            UIEventListener.Get(m_RadioSprite.gameObject).onClick = OnClickSprite;
        }

        public void Initialize(Action<Language> action)
        {
            m_Action = action;
        }

        /// <summary>
        /// Clear and Select only swap the sprite name; neither changes any language state.
        /// </summary>
        public void Clear()
        {
            m_RadioSprite.spriteName = "Common_Btn_LineupA_02";
        }

        public void Select()
        {
            m_RadioSprite.spriteName = "Common_Btn_LineupA_01_01";
        }

        private void OnClickSprite(GameObject obj)
        {
            switch (obj.name)
            {
                case "Radio Sprite":
                    Notify();
                    break;
            }
        }

        /// <summary>
        /// Until Initialize supplies a callback, a click is ignored.
        /// </summary>
        private void Notify()
        {
            if (m_Action != null)
                m_Action(Language);
        }
    }
}
