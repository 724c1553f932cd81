/*
 * Shows a "Level Up" label at CreatePos that fades and rises 30 units over 0.4 seconds times the
 * player's time scale. Update deactivates it when alpha reaches 0, which frees it for the pool,
 * and OnDisable cancels any running tweens.
 */
using System;

using UnityEngine;
public class LabelAlphaComponent : MonoBehaviour
{
    public Transform CreatePos;

    public UIPanel m_Panel;
    public UILabel m_Label;

    private void Awake()
    {
        m_Panel = GetComponent<UIPanel>();
        m_Label = GetComponentInChildren<UILabel>();
    }

    private void Update()
    {
        if (m_Panel.alpha == 0.0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void Go()
    {
        transform.position = CreatePos.position;
        m_Label.text = "Level Up";
        // For example, NowTimeScale 0.5 gives a 0.2-second showing.
        float ShowTime = 0.4f * PlayerMgr.Instance.NowTimeScale;
        m_Panel.alpha = 1.0f;

        Action<float> moveAlphaUpdate = (value) =>
        {
            m_Panel.alpha = value;
        };

        LeanTween.value(m_Panel.gameObject, moveAlphaUpdate, 1.0f, 0.0f, ShowTime);
        LeanTween.moveLocalY(m_Panel.gameObject, m_Panel.gameObject.transform.localPosition.y + 30.0f, ShowTime);
    }

    private void OnDisable()
    {
        if (LeanTween.isTweening(gameObject))
        {
            LeanTween.cancel(gameObject);
        }
    }
}
