/*
 * Shows a pooled gold or carat amount over a world position, then fades and rises until it
 * deactivates itself. Go2 picks the sprite and color by GoodsType, while Go always shows gold and
 * runs faster. Both read GoldValue and CreatePos, so these must be set first. Update hides the
 * object once the alpha tween reaches exactly 0.
 */
using System;

using UnityEngine;

public class GoldDropComponent : MonoBehaviour
{
    public LeanTweenType type;

    public Transform CreatePos;

    public string GoldValue;

    public UIPanel m_Panel;
    public UISprite m_GoldSprite;
    public UILabel m_GoldLabel;

    private void Awake()
    {
        // Overwrites any inspector values in these three fields with components found on this
        // object and its children.
        m_Panel = GetComponent<UIPanel>();
        m_GoldSprite = GetComponentInChildren<UISprite>();
        m_GoldLabel = GetComponentInChildren<UILabel>();
    }

    private void Update()
    {
        if (m_Panel.alpha == 0.0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void Go2(GoodsType type)
    {
        // Types other than Gold and Carat leave the sprite and label as they were from the
        // previous use.
        switch (type)
        {
            case GoodsType.Gold:
                m_GoldSprite.spriteName = "Common_Money_Gold";
                m_GoldLabel.text = "[FFDDAF]" + GoldValue;
                break;

            case GoodsType.Carat:
                m_GoldSprite.spriteName = "Common_Money_Carat";
                m_GoldLabel.text = "[35B5FF]" + GoldValue;
                break;

            default:
                break;
        }

        // Maps the world position through the main camera's viewport into UI-camera space, so a
        // point at the center of the main screen lands at the center of the UI screen.
        Vector3 localPos = Camera.main.WorldToViewportPoint(CreatePos.position);
        Vector3 uiPos = UICamera.mainCamera.ViewportToWorldPoint(localPos);

        transform.position = new Vector3(uiPos.x, uiPos.y, 0);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 2000f, transform.localPosition.z);

        m_Panel.alpha = 1.0f;

        Action<float> moveAlphaUpdate = (value) =>
        {
            m_Panel.alpha = value;
        };
        // m_Panel sits on this object, so the cancel in OnDisable stops these tweens. The 2-second
        // fade outlasts the 1.6-second rise.
        LeanTween.value(m_Panel.gameObject, moveAlphaUpdate, 1.0f, 0.0f, 2.0f);
        LeanTween.moveLocalY(m_Panel.gameObject, m_Panel.gameObject.transform.localPosition.y + 100.0f, 1.6f);
    }

    public void Go()
    {
        m_GoldSprite.spriteName = "Common_Money_Gold";

        Vector3 localPos = Camera.main.WorldToViewportPoint(CreatePos.position);
        Vector3 uiPos = UICamera.mainCamera.ViewportToWorldPoint(localPos);

        transform.position = new Vector3(uiPos.x, uiPos.y, 0);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 2000f, transform.localPosition.z);

        m_GoldLabel.text = "[FFDDAF]" + GoldValue;

        m_Panel.alpha = 1.0f;

        Action<float> moveAlphaUpdate = (value) =>
        {
            m_Panel.alpha = value;
        };
        LeanTween.value(m_Panel.gameObject, moveAlphaUpdate, 1.0f, 0.0f, 1.0f);
        LeanTween.moveLocalY(m_Panel.gameObject, m_Panel.gameObject.transform.localPosition.y + 100.0f, 1.0f);
    }

    private void OnDisable()
    {
        if (LeanTween.isTweening(gameObject))
        {
            LeanTween.cancel(gameObject);
        }
    }
}
