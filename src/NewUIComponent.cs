using UnityEngine;
public class NewUIComponent : MonoBehaviour
{
    public LeanTweenType type;

    public float TweenTime = 1.7f;

    // Use this for initialization
    private void Start()
    {
    }

    // Started on every enable, as OnDisable cancels it.
    private void OnEnable()
    {
        // Pulses between the current scale and 1.4 with 1 s legs, looping until disabled.
        LeanTween.scale(gameObject, new Vector3(1.4f, 1.4f, 1.4f), 1.0f).setEase(LeanTweenType.linear).setLoopPingPong();
    }

    private void OnDisable()
    {
        if (LeanTween.isTweening(gameObject))
        {
            LeanTween.cancel(gameObject);
        }
    }
}
