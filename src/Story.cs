/*
 * Plays the intro story scene. Page 1's image and text appear with a fade and a typewriter effect,
 * and when the text finishes the scene fades into page 2. Three seconds after page 2 finishes, the
 * story is marked as seen and the game scene loads, and the skip button takes the same exit at
 * once. IsOn makes sure that exit happens only once, whichever path comes first. StoryPanel is a
 * separate helper that wraps one panel object with its page data and fades it in or out.
 */
using UnityEngine;

public class Story : MonoBehaviour
{
    public class StoryPanel
    {
        UIPanel m_StoryPanel;
        TypewriterEffect m_Typewriter;
        UISprite m_MessageSprite;
        UILabel m_MessageLabel;

        /// <summary>
        /// The panel starts hidden and is reparented under the object named "UI Panel", placed at
        /// pos with z 0 and given unit scale.
        /// </summary>
        public StoryPanel(GameObject obj, byte page, byte number, byte state, string message, Vector2 pos)
        {
            m_StoryPanel = obj.GetComponent<UIPanel>();
            m_Typewriter = obj.GetComponentInChildren<TypewriterEffect>();
            m_MessageSprite = obj.GetComponentInChildren<UISprite>();
            m_MessageLabel = obj.GetComponentInChildren<UILabel>();
            m_StoryPanel.gameObject.SetActive(false);

            Page = page;
            Number = number;
            State = state;
            Message = message;
            Pos = pos;
            obj.transform.parent = GameObject.Find("UI Panel").transform;
            obj.transform.localPosition = new Vector3(pos.x, pos.y);
            obj.transform.localScale = Vector3.one;
        }

        public byte Page
        {
            get;
            set;
        }
        public byte Number
        {
            get;
            set;
        }
        public byte State
        {
            get;
            set;
        }
        public string Message
        {
            get;
            set;
        }
        public Vector2 Pos
        {
            get;
            set;
        }

        public bool SetActive(bool isActive, System.Action onComplete=null)
        {
            if (m_StoryPanel == null)
            {
                return false;
            }

            // Both directions tween the panel's alpha through this setter.
            System.Action<float> anim = (value) =>
            {
                m_StoryPanel.alpha = value;
            };

            if (isActive)
            {
                m_StoryPanel.gameObject.SetActive(isActive);
                // With a duration of 0 the fade-in finishes at once, and its completion handler
                // then loads Message and restarts the typewriter.
                LeanTween.value(m_StoryPanel.gameObject, anim, 0f, 1f, 0f).setOnComplete(
                    () =>
                    {
                        m_MessageLabel.text = Message; 
                        m_Typewriter.ResetToBeginning();
                        // CallBack is added only when the list is empty, so showing the panel
                        // again does not stack handlers.
                        if (m_Typewriter.onFinished.Count < 1)
                        {
                            m_Typewriter.onFinished.Add(new EventDelegate(CallBack));
                        }
                    }
                );
            }
            else
            {
                // Hiding fades out over one second and deactivates the object only when the tween
                // completes.
                LeanTween.value(m_StoryPanel.gameObject, anim, 1f, 0f, 1f).setOnComplete(
                    () =>
                    {
                        m_StoryPanel.gameObject.SetActive(false);
                    }
                );
            }

            return true;
        }

        void CallBack()
        {
            
        }
    }

    UISprite m_StoryTopSprite;
    UILabel m_MessageLabel;
    TypewriterEffect m_Typewriter;
    bool IsOn = false;
    int m_NowPage;
    // Use this for initialization
    void Start()
    {
        m_StoryTopSprite = GameObject.Find("Story Top Sprite").GetComponent<UISprite>();
        m_MessageLabel = GameObject.Find("Message Label").GetComponent<UILabel>();
        m_Typewriter = m_MessageLabel.GetComponent<TypewriterEffect>();
        UIEventListener.Get(GameObject.Find("Skip Sprite")).onClick = OnClickSprite;
        m_MessageLabel.text = string.Empty;

        Go(1);
    }

    void OnClickSprite(GameObject obj)
    {
        if (IsOn)
        {
            return;
        }

        switch (obj.name)
        {
            case "Skip Sprite":
                // IsOn is set before the scene change so that later clicks and the delayed page-2
                // exit do nothing.
                IsOn = true;
                SingleTon<PlayerMgr>.Instance.Story = 1;
                UnitySingleTon<SceneMgr>.Instance.Go(SceneType.Game, true);
                break;
        }
    }

    void StoryTopAlpha(float value)
    {
        m_StoryTopSprite.alpha = value;
    }

    void Go(int pagenum)
    {
        m_NowPage = pagenum;

        StoryTopAlpha(0f);
        LeanTween.value(m_StoryTopSprite.gameObject, StoryTopAlpha, 0f, 1f, 2.5f);
        // The top sprite is named after the page number, e.g. page 2 uses sprite "2"; only pages 1
        // and 2 have text.
        m_StoryTopSprite.spriteName = pagenum.ToString();
        if (pagenum == 1)
        {
            m_MessageLabel.text = SingleTon<DBMgr>.Instance.GetText((int)StoryType.Story_1);
        }
        else if (pagenum == 2)
        {
            m_MessageLabel.text = SingleTon<DBMgr>.Instance.GetText((int)StoryType.Story_2);
        }

        m_Typewriter.ResetToBeginning();
        // Go runs once per page on the same typewriter, so this check keeps CallBack from being
        // registered twice and firing twice after page 2.
        if (m_Typewriter.onFinished.Count < 1)
        {
            m_Typewriter.onFinished.Add(new EventDelegate(CallBack));
        }
    }

    void CallBack()
    {
        // Page 1 fades the image out over 2.5 s before moving to page 2; page 2 waits 3 s and then
        // leaves the scene.
        if (m_NowPage == 1)
        {
            LeanTween.value(m_StoryTopSprite.gameObject, StoryTopAlpha, 1f, 0f, 2.5f).setOnComplete(
                () =>
                {
                    Go(2);
                });
        }
        else if (m_NowPage == 2)
        {
            LeanTween.delayedCall(3f, () =>
                {
                    // A skip during the wait has already left.
                    if (IsOn)
                    {
                        return;
                    }
                    IsOn = true;
                    SingleTon<PlayerMgr>.Instance.Story = 1;
                    UnitySingleTon<SceneMgr>.Instance.Go(SceneType.Game, true);
                }
                );
        }
    }
}
