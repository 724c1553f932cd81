/*
 * Plays a box drop animation: Start hides the object at zero scale, and Go shows sprite box_N at
 * double size, bounces it down, then slides it away while shrinking it to nothing. Every duration
 * is multiplied by the player manager's time scale.
 */
using UnityEngine;

public class BoxDropComponent : MonoBehaviour 
{
    public LeanTweenType type;
    private UISprite m_Sprite;

    // Use this for initialization
    void Start () {
        m_Sprite = gameObject . GetComponent<UISprite> ();
        gameObject.transform.localScale = new Vector3 (0, 0, 0);
    }
    public void Go(int boxNum ){

        gameObject.transform.localPosition = new Vector3 (272, 475, 0);
        gameObject.transform.localScale = new Vector3 (2, 2, 2);
        m_Sprite . spriteName = string . Format( "box_{0}" , boxNum );
        LeanTween.moveLocalY (gameObject, 200, 0.8f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBounce ).setOnComplete (delegate(){ 
            // Shrinking starts 0.3 after landing while the slide starts at once, so the two
            // overlap.
            LeanTween.delayedCall(0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale, delegate()
            {
                LeanTween.scale(gameObject, new Vector3 (0, 0, 0),0.6f * SingleTon<PlayerMgr>.Instance.NowTimeScale);
            });
            LeanTween.moveLocal (gameObject, new Vector3 (318, 56, 0), 0.6f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase (LeanTweenType.easeOutExpo); 
        });
    }
}
