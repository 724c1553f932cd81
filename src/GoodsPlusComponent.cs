/*
 * Floats a "+amount" label for gold, honor or carat above a position. The label fades and rises
 * over a duration scaled by the player's time scale, then deactivates itself so it can be reused.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class GoodsPlusComponent : MonoBehaviour
{
    public LeanTweenType moveTweenType = LeanTweenType.easeOutCirc;
    public LeanTweenType alphaTweenType = LeanTweenType.easeInCirc;

    private UIPanel m_Panel;
    private UILabel m_GoodsLabel;

    private Dictionary<GoodsType, string> m_Color;

    private void Awake()
    {
        m_Panel = GetComponent<UIPanel>();
        m_GoodsLabel = GetComponentInChildren<UILabel>();

        // Color tag prefixes for each goods type; calling Go with any other type throws
        // KeyNotFoundException.
        m_Color = new Dictionary<GoodsType, string>();
        m_Color.Add(GoodsType.Gold, "[FFC437FF]");
        m_Color.Add(GoodsType.Honor, "[FF1F1FFF]");
        m_Color.Add(GoodsType.Carat, "[35B5FFFF]");
    }

    private void Update()
    {
        // An exact comparison works here because the value tween ends on exactly 0.
        if (m_Panel.alpha == 0.0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void Go(Transform CreatePos, GoodsType type, string GoodsValue)
    {
        transform.position = CreatePos.position;

        // For example, Gold with "100" gives "[FFC437FF]+100".
        m_GoodsLabel.text = m_Color[type] + "+" + GoodsValue;

        m_Panel.alpha = 1.0f;

        Action<float> moveAlphaUpdate = (value) =>
        {
            m_Panel.alpha = value;
        };

        // For example, NowTimeScale 2 stretches the 1-second fade and the 40-unit rise to 2
        // seconds.
        float GoodsShowTime = 1.0f * PlayerMgr.Instance.NowTimeScale;

        LeanTween.value(m_Panel.gameObject, moveAlphaUpdate, 1.0f, 0.0f, GoodsShowTime).setEase(alphaTweenType);
        LeanTween.moveLocalY(m_Panel.gameObject, m_Panel.gameObject.transform.localPosition.y + 40.0f, GoodsShowTime).setEase(moveTweenType);
    }

    private void OnDisable()
    {
        if (LeanTween.isTweening(gameObject))
        {
            LeanTween.cancel(gameObject);
        }
    }
}
