/*
 * Shows a floating damage number that rises, fades out and then deactivates itself. Initialize
 * only stores the type, text and position, and OnEnable applies them, so the caller must call
 * Initialize before activating the object. The rise tween starts at once, a delayed call sets
 * m_isFade after 0.2 seconds, and from then on Update lowers alpha until it reaches zero.
 */
using UnityEngine;

public class DamageUIComponent : MonoBehaviour
{
    public LeanTweenType type;

    private string Text;     // 텍스트
    private Vector3 InPos;  // 초기위치

    private int Type;   // 타입

    private UILabel m_label;       // 라벨
    private float m_FadeAlpha;     // 알파 농도
    private bool m_isFade;         // 진행

    public float TweenOne;
    public float TweenTwo;

    // Use this for initialization
    private void Start()
    {
    }

    public bool Initialize(int type, string text, Vector3 pos)
    {
        Type = type;
        Text = text;
        InPos = pos;

        return true;
    }

    private void OnEnable()
    {
        m_isFade = false;

        m_label = gameObject.GetComponent<UILabel>();

        m_FadeAlpha = 1.0f;
        m_label.alpha = m_FadeAlpha;
        m_label.text = Text;
        gameObject.transform.position = InPos;

        // Types 1 and 2 pick the colors, and text that begins with "Cri" is drawn 1.5 times
        // larger. Any other type keeps the color and scale from the previous use. Text must be
        // non-null here.
        if (Type == 1)
        {
            if (Text.StartsWith("Cri"))
            {
                m_label.color = new Color(1, 1, 0);
                m_label.effectColor = new Color(1, 0, 0);
                gameObject.transform.localScale = Vector3.one * 1.5f;
            }
            else
            {
                m_label.color = new Color(1, 1, 1);
                m_label.effectColor = new Color(0, 0, 0);
                gameObject.transform.localScale = Vector3.one;
            }
        }
        else if (Type == 2)
        {
            if (Text.StartsWith("Cri"))
            {
                m_label.color = new Color(0, 1, 0);
                m_label.effectColor = new Color(0, 0, 0);
                gameObject.transform.localScale = Vector3.one * 1.5f;
            }
            else
            {
                m_label.color = new Color(0, 1, 0);
                m_label.effectColor = new Color(0, 0, 0);
                gameObject.transform.localScale = Vector3.one;
            }
        }

        LeanTween.moveLocalY(gameObject, gameObject.transform.localPosition.y + 60.0f, TweenTwo).setEase(LeanTweenType.easeOutCirc); //<- LeanTween 이용

        // 0.2 후 페이드
        LeanTween.delayedCall(gameObject, 0.2f, FadeOn);
    }

    private void FadeOn()
    {
        m_isFade = true;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!m_isFade)
        {
            return;
        }

        // Alpha drops by 3 per second, so from 1 it reaches 0 about a third of a second after the
        // 0.2-second delay.
        m_FadeAlpha -= Time.deltaTime * 3.0f;
        m_label.alpha = m_FadeAlpha;

        if (m_FadeAlpha <= 0.0f)
        {
            m_FadeAlpha = 0.0f;
            m_label.alpha = m_FadeAlpha;

            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Cancels the rise tween so a reused object does not carry it into its next showing;
        // m_isFade is cleared for the same reason.
        if (LeanTween.isTweening(gameObject))
        {
            LeanTween.cancel(gameObject);
        }

        m_isFade = false;
    }
}
