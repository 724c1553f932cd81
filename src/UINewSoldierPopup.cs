/*
 * Shows a popup for a newly produced soldier: its rank as a partly filled star strip, a message
 * built from its name, progress toward the next enchant and a live 3D copy of its model.
 * SetActive(true) builds all of this from the given SoldierCellData and keeps the spawned model in
 * m_Soldier. The confirm sprite hides the popup and destroys that model. Initialize must run first
 * to cache the named widgets and set the confirm text.
 */
using UnityEngine;

public class UINewSoldierPopup
{
    private UIPanel m_PopupPanel;
    private UIPanel m_ObjectPanel;

    private UILabel m_TitleLabel;
    private UISprite m_StarSprite;
    private GameObject m_DummySoldier;
    private GameObject m_Soldier;
    private UILabel m_MessageLabel;
    private UISlider m_EnchantNeedSlider;
    private UILabel m_EnchantValueLabel;
    private UISprite m_YesSprite;
    private UILabel m_YesLabel;

    public bool Initialize()
    {
        // No model exists until the first SetActive(true).
        m_Soldier = null;
        m_PopupPanel = GameObject.Find("New Soldier Panel").GetComponent<UIPanel>();

        Transform[] panel = m_PopupPanel.gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < panel.Length; i++)
        {
            switch (panel[i].name)
            {
                case "Object Panel":
                    m_ObjectPanel = panel[i].gameObject.GetComponent<UIPanel>();
                    break;
                case "Title Label":
                    m_TitleLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Star Sprite":
                    m_StarSprite = panel[i].GetComponent<UISprite>();
                    break;
                case "Dummy_Soldier":
                    m_DummySoldier = panel[i].gameObject;
                    break;
                case "Message Label":
                    m_MessageLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Enchant Need Slider":
                    m_EnchantNeedSlider = panel[i].GetComponent<UISlider>();
                    break;
                case "Enchant Value Label":
                    m_EnchantValueLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Yes Sprite":
                    m_YesSprite = panel[i].GetComponent<UISprite>();
                    UIEventListener.Get(panel[i].gameObject).onClick = OnClickSprite;
                    break;
                case "Yes Label":
                    m_YesLabel = panel[i].GetComponent<UILabel>();
                    break;
            }
        }

        m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000016); // 확인

        m_PopupPanel.gameObject.SetActive(false);

        return true;
    }

    /// <summary>
    /// cell is required when isActive is true, since every step reads it; closing ignores it.
    /// Always returns true.
    /// </summary>
    public bool SetActive(bool isActive, SoldierCellData cell = null)
    {
        if (isActive)
        {
            m_PopupPanel.gameObject.SetActive(isActive);
            m_ObjectPanel.transform.localScale = Vector3.zero;

            m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000049); // 생산 완료
            // Star
            m_StarSprite.fillAmount = cell.DB.Rank / 6f;
            // The strip fills Rank/6 and shifts right by 20 per rank below 6. Example: rank 4
            // fills two thirds and moves to x 40 at height 320.
            int position = 6 - cell.DB.Rank;
            float moveX = position * 20;
            m_StarSprite.transform.localPosition = new Vector3(moveX, 320);
            // Message 
            m_MessageLabel.text = cell.DB.Name + SingleTon<DBMgr>.Instance.GetText(1000000048);

            // 강화 슬라이더
            int maxEnchantNeedSoldier = cell.EnchantNeedSoldier;
            // The slider target is owned soldiers over needed soldiers; for 3 of 6 it is 0.5.
            float scrollValue = 0;
            scrollValue = (float)cell.HaveSoldier / (float)maxEnchantNeedSoldier;
            m_EnchantNeedSlider.value = scrollValue;
            bool isSlideAni = true;
            // The fill animation is skipped when nothing is owned, or when the count is at least
            // one above the need (the ratio minus one step still reaches 1). The slider then keeps
            // the value set above.
            if (cell.HaveSoldier == 0)
                isSlideAni = false;
            else if (scrollValue - (1 / (float)maxEnchantNeedSoldier) >= 1)
                isSlideAni = false;

            if (isSlideAni)
            {
                // Otherwise the slider restarts at 0 and climbs in 20 equal steps, one every 0.025
                // seconds. For 3 of 6 each step adds 0.025 and the fill reaches 0.5 after half a
                // second. The lambdas read scrollValue after it has been divided, so each one adds
                // a single step.
                int aniCount = 20;
                scrollValue = scrollValue / aniCount;
                m_EnchantNeedSlider.value = 0;
                float delayedTime = 0;
                for (int i = 0; i < aniCount; i++)
                {
                    delayedTime += 0.025f;
                    LeanTween.delayedCall(delayedTime, () =>
                    {
                        m_EnchantNeedSlider.value += scrollValue;
                        Debug.Log("Direct" + System.DateTime.Now);
                    });
                }
            }

            // At enchant 5 the counter is replaced by a finished text; otherwise it reads
            // owned/needed, such as 3/6.
            if (cell.Enchant == 5)
            {
                m_EnchantValueLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000036); // 강화 완료
            }
            else
            {
                m_EnchantValueLabel.text = cell.HaveSoldier + "/" + maxEnchantNeedSoldier;
            }

            // This open tween uses a fixed 0.3 seconds, not scaled by PlayerMgr's time scale.
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f)
                     .setEase(LeanTweenType.easeOutBack);

            GameObject cloneSoldier = GameObject.Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject(cell.DB.ModelName, ResourcesType.Soldier));
            float scale = cloneSoldier.transform.localScale.x;

            cloneSoldier.transform.parent = m_DummySoldier.transform;
            cloneSoldier.transform.localPosition = new Vector3(0, 0, 0);
            // Final size is the prefab's x scale times ObjectSize times 2.3, applied on all axes;
            // a prefab scale of 1 with ObjectSize 1.5 gives 3.45.
            float finalScale = scale * cell.DB.ObjectSize;
            finalScale = finalScale * 2.3f;
            cloneSoldier.transform.localScale = new Vector3(finalScale, finalScale, finalScale);
            cloneSoldier.name = cloneSoldier.name + "[Status Soldier]";

            // 그림자 Setting
            Transform[] trans = cloneSoldier.GetComponentsInChildren<Transform>();
            // A shadow is spawned under every node named dummy_shadow and put on the same layer as
            // the model root.
            for (int i = 0; i < trans.Length; i++)
            {
                if (trans[i].name == "dummy_shadow")
                {
                    Transform shadowTran = trans[i];
                    GameObject shadow = GameObject.Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject("Shadow", ResourcesType.None));
                    shadow.transform.parent = shadowTran;
                    shadow.transform.localPosition = Vector3.one;
                    shadow.transform.localScale = new Vector3(20, 10, 0);

                    shadow.layer = 13;
                }
            }
            cloneSoldier.layer = 13;

            // Kept so the confirm click can destroy this model.
            m_Soldier = cloneSoldier;
        }
        else
        {
            m_PopupPanel.gameObject.SetActive(false);
        }

        return true;
    }

    /// <summary>
    /// The model is destroyed here, not in SetActive(false), so closing through SetActive alone
    /// leaves it in place.
    /// </summary>
    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Yes Sprite":
                SetActive(false);
                GameObject.Destroy(m_Soldier);
                break;
        }
    }
}
