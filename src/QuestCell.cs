/*
 * Shows one quest as a reusable scroll-list cell and lets the player open it, start its timer and
 * buy upgrade levels with gold. Awake finds child widgets by object name and wires their click
 * handlers. UpdateData binds a QuestCellData, and Refresh draws it in either the unopened or the
 * opened layout. The gold handlers find the bound quest in PlayerMgr.Quest by DB.Index and charge
 * through SetGold before changing the level. Buttons that buy 10 or 100 levels at once stay
 * visible while EnableSecond counts down in Update. The UpdateStruct handlers act only when their
 * DBIndex matches the bound quest.
 */
using UnityEngine;
using System.Collections.Generic;


public class QuestCell : UIReuseScrollViewCell {
    public int Index { get; private set; }
    public UILabel TitleLabel;
    public UITexture QuestTexture;
    public UISlider Slider;
    public UILabel GoldLabel;
    public UISprite TimeSprite;
    public UILabel TimeLabel;
    public UISprite GoldSprite;
    public UISprite GoldCoverSprite;
    public UILabel UpgradePriceLabel;
    public UILabel UpgradePlusLabel;
    public UILabel TouchLabel;
    public UISprite TouchSprite;
    public UILabel QuestLevelLabel;
    public UISprite QuestGoldSprite;
    public UISprite CoverSprite;
    public BoxCollider QuestTextureCollider;
    public BoxCollider QuestGoldCollider;

    public UISprite LeftUpgradeSprite;
    public UILabel LeftUpgradePlusLabel;
    public UILabel LeftUpgradePriceLabel;
    public UISprite LeftUpgradeCoverSprite;

    public UISprite RightUpgradeSprite;
    public UILabel RightUpgradePlusLabel;
    public UILabel RightUpgradePriceLabel;
    public UISprite RightUpgradeCoverSprite;

    /// <summary>
    /// Seconds left for which the bulk-buy buttons stay shown. The value 0 means no countdown is
    /// running, and Update does nothing.
    /// </summary>
    public float EnableSecond = 0f;

   /// <summary>
   /// Times of recent successful single-level purchases, holding at most three entries before it is
   /// cleared.
   /// </summary>
   List<float> GoldClickTime;
    
    /* 로컬 변수 */
    QuestCellData m_CellData = null;


    /// <summary>
    /// Walks every Transform under this object, this one included, and fills each field whose name
    /// matches exactly. A child with an unlisted name is ignored, and a field whose child is absent
    /// keeps its inspector value.
    /// </summary>
    public void Awake()
    {
        Transform[] transformarray = GetComponentsInChildren<Transform>();
        foreach (var t in transformarray)
        {    
            switch(t.name)
            {
                case "Title Label":
                    {
                        TitleLabel = t.GetComponent<UILabel>();
                    }break;
                case "Quest Texture":
                    {
                        QuestTexture = t.GetComponent<UITexture>();
                        QuestTextureCollider = t.GetComponent<BoxCollider>();
                        // A texture click starts the quest timer, and a gold-sprite click either
                        // opens the quest or buys one level.
                        UIEventListener.Get(QuestTexture.gameObject).onClick = OnClickTexture;
                    }break;
                case "Quest Gold Sprite":
                    {
                        QuestGoldSprite = t.GetComponent<UISprite>();
                        QuestGoldCollider = t.GetComponent<BoxCollider>();
                        UIEventListener.Get(QuestGoldSprite.gameObject).onClick = OnClickGold;
                    }break;
                case "Quest Gold Cover Sprite":
                    {
                        GoldCoverSprite = t.GetComponent<UISprite>();
                    }break;
                case "Slider":
                    {
                        Slider = t.GetComponent<UISlider>();
                    }break;
                case "Gold Label":
                    {
                        GoldLabel = t.GetComponent<UILabel>();
                    }break;
                case "Time Sprite":
                    {
                        TimeSprite = t.GetComponent<UISprite>();
                    }break;
                case "Time Label":
                    {
                        TimeLabel = t.GetComponent<UILabel>();
                    }break;
                case "Gold Sprite":
                    {
                        GoldSprite = t.GetComponent<UISprite>();
                    }break;
                case "Upgrade Price Label":
                    {
                        UpgradePriceLabel = t.GetComponent<UILabel>();
                    }break;
                case "Upgrade Plus Label":
                    {
                        UpgradePlusLabel = t.GetComponent<UILabel>();
                    }break;
                case "Touch Label":
                    {
                        TouchLabel = t.GetComponent<UILabel>();
                    }break;
                case "Touch Sprite":
                    {
                        TouchSprite = t.GetComponent<UISprite>();
                    }break;
                case "Quest Level Label":
                    {
                        QuestLevelLabel = t.GetComponent<UILabel>();
                    }break;
                case "Cover Sprite":
                    {
                        CoverSprite = t.GetComponent<UISprite>();
                    } break;
                case "Left Upgrade Sprite":
                    {
                        LeftUpgradeSprite = t.GetComponent<UISprite>();
                        UIEventListener.Get(LeftUpgradeSprite.gameObject).onClick = OnClickLeftUpgrade;
                    } break;
                case "Left Upgrade Plus Label":
                    {
                        LeftUpgradePlusLabel = t.GetComponent<UILabel>();
                    } break;
                case "Left Upgrade Price Label":
                    {
                        LeftUpgradePriceLabel = t.GetComponent<UILabel>();
                    } break;
                case "Left Upgrade Cover Sprite":
                    {
                        LeftUpgradeCoverSprite = t.GetComponent<UISprite>();
                    } break;
                case "Right Upgrade Sprite":
                    {
                        RightUpgradeSprite = t.GetComponent<UISprite>();
                         UIEventListener.Get(RightUpgradeSprite.gameObject).onClick = OnClickRightUpgrade;
                    } break;
                case "Right Upgrade Plus Label":
                    {
                        RightUpgradePlusLabel = t.GetComponent<UILabel>();
                    } break;
                case "Right Upgrade Price Label":
                    {
                        RightUpgradePriceLabel = t.GetComponent<UILabel>();
                    } break;
                case "Right Upgrade Cover Sprite":
                    {
                        RightUpgradeCoverSprite = t.GetComponent<UISprite>();
                    } break;
            }
        }
        // Passing false only hides the buttons and never reads m_CellData, which is still unset
        // until UpdateData runs. GoldClickTime must exist before the first gold click.
        SetUpgradeSprite(false);
        GoldClickTime = new List<float>(); 
    }
 

    //커버의 유무와 골드커버 유무!
   public void SetCover(bool cover , bool insertquest)
   {
       // There are three states. A cover without insertquest blocks both colliders and drops the
       // gold button to depth 0 and its labels to 2, beneath the cover. A cover with insertquest
       // keeps the gold collider and lifts the button to depths 40 and 42 so it stays clickable.
       // No cover enables both colliders.
       if (cover == true && insertquest == false)
       {
           //골드를 넣어야 
           CoverSprite.gameObject.SetActive(true);
           QuestTextureCollider.enabled = false;
           QuestGoldCollider.enabled = false;

           QuestGoldSprite.depth = 0;

           GoldSprite.depth = 2;
           UpgradePlusLabel.depth = 2;
           UpgradePriceLabel.depth = 2;

       }
       else if (cover == true && insertquest == true)
       {
           //Level Up 버튼만 남는다.
           CoverSprite.gameObject.SetActive(true);
           QuestTextureCollider.enabled = false;
           QuestGoldCollider.enabled = true;

           QuestGoldSprite.depth = 40;

           GoldSprite.depth = 42;
           UpgradePlusLabel.depth = 42;
           UpgradePriceLabel.depth = 42;
       }
       else 
       {
           // This branch also handles cover false with insertquest true, which behaves like no
           // cover at all.
           CoverSprite.gameObject.SetActive(false);
           QuestTextureCollider.enabled = true;
           QuestGoldCollider.enabled = true;

           QuestGoldSprite.depth = 40;

           GoldSprite.depth = 42;
           UpgradePlusLabel.depth = 42;
           UpgradePriceLabel.depth = 42;
       }
   }

   void Update()
   {
       // The exact zero test works because the countdown below clamps the value to 0 when it runs
       // out.
       if (EnableSecond == 0f)
           return;

       // Subtracts RealTime.deltaTime each frame. When the value reaches zero or below, it is
       // clamped to 0 so later frames skip, and the bulk buttons are hidden.
       EnableSecond -= RealTime.deltaTime;
       if (EnableSecond <= 0f)
       {
           EnableSecond = 0;
           SetUpgradeSprite(false);
       }
   }

    /// <summary>
    /// Returns early if either bulk button is missing. When showing the buttons, it fills their
    /// prices from the first opened quest matching the bound DB.Index, so the prices reflect the
    /// current level and gold.
    /// </summary>
    void SetUpgradeSprite(bool isActive)
    {
        if (LeftUpgradeSprite == null)
            return;
        if (RightUpgradeSprite == null)
            return;

        LeftUpgradeSprite.gameObject.SetActive(isActive);
        RightUpgradeSprite.gameObject.SetActive(isActive);

        //Left는 백단위 Right는 10단위
        if (isActive == true)
        {
            foreach (QuestCellData quest in SingleTon<PlayerMgr>.Instance.Quest)
            {
                if (quest.DB.Index == m_CellData.DB.Index)
                {
                    if (quest.Use == 1)
                    {
                        BigInteger upgradegold = new BigInteger(quest.CalcUpgradeGold);
                        BigInteger upgradeprice = 0;

                        // The price for n levels is CalcUpgradeGold times each level from
                        // UpgradeLevel to UpgradeLevel+n-1. For example, a unit price of 5 at
                        // level 3 gives 5*(3+4+…+12) = 5*75 = 375. This matches the sum
                        // QuestUpgrade charges.
                        for (int i = quest.UpgradeLevel; i < quest.UpgradeLevel + 10; i++)	// [10개 구매]
						{
							upgradeprice += upgradegold * i;
						}

                        RightUpgradePlusLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000166);
                        RightUpgradePriceLabel.text = Util.ParseString(upgradeprice); 

						// The cover appears only when the price strictly exceeds gold, so an exact
						// amount counts as affordable.
						if (upgradeprice > SingleTon<PlayerMgr>.Instance.Gold)
							RightUpgradeCoverSprite.gameObject.SetActive(true);
						else
							RightUpgradeCoverSprite.gameObject.SetActive(false);

                        // The total is reset and summed again over 100 levels from the same
                        // starting level.
                        upgradeprice = 0;

						for (int i = quest.UpgradeLevel; i < quest.UpgradeLevel + 100; i++) // [100개 구매]
						{
							upgradeprice += upgradegold * i;
						}

						LeftUpgradePlusLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000167);
						LeftUpgradePriceLabel.text = Util.ParseString(upgradeprice);

						if (upgradeprice > SingleTon<PlayerMgr>.Instance.Gold)
							LeftUpgradeCoverSprite.gameObject.SetActive(true);
						else
							LeftUpgradeCoverSprite.gameObject.SetActive(false);

                        // Stops at the first opened match. A match whose Use is not 1 is skipped
                        // and the search continues.
                        break;
                    }
                }
            }
            
        }
    }

    void OnClickLeftUpgrade(GameObject ptr)
    {
        // The timer is reset to two seconds before the purchase, so the buttons stay up for two
        // more seconds after every press, including one that SetGold refuses.
        EnableSecond = 2f;
        int upgradelevel = 100;
        QuestUpgrade(upgradelevel);
    }

    void OnClickRightUpgrade(GameObject ptr)
    {
        EnableSecond = 2f;
        int upgradelevel = 10;

        QuestUpgrade(upgradelevel);
    }

	/// <summary>
	/// Buys upgradelevel levels at once for their summed price. If SetGold refuses, nothing
	/// changes. The loop has no break, so every quest with the same DB.Index is charged its own
	/// price and upgraded.
	/// </summary>
	void QuestUpgrade(int upgradelevel)
	{
		foreach (QuestCellData data in SingleTon<PlayerMgr>.Instance.Quest)
		{
			if (data.DB.Index == m_CellData.DB.Index)
			{
				if (data.Use == 1)
				{
                    BigInteger upgradeprice = 0; //업그레이드할 로컬 변수
                    BigInteger upgradegold = new BigInteger(data.CalcUpgradeGold);
					// Uses the same summation as SetUpgradeSprite, so the amount charged equals
					// the price the button showed for this level.
					for (int i = data.UpgradeLevel; i < data.UpgradeLevel + upgradelevel; ++i)
					{
						upgradeprice += upgradegold * i;
					}

					bool isMinus = SingleTon<PlayerMgr>.Instance.SetGold(GoodsType.Gold, SpendType.Minus, upgradeprice);
					if (isMinus == false) //아니라면 리턴
						return;

					data.UpgradeLevel = data.UpgradeLevel + upgradelevel;
					QuestLevelLabel.text = "Lv." + data.UpgradeLevel;

                    BigInteger name = data.CalcGetGold;
                    GoldLabel.text = Util.ParseString(name);

                    // The next single-level price is the unit price times the new level, which is
                    // what OnClickGold charges next.
                    BigInteger updgradeprice = data.CalcUpgradeGold * data.UpgradeLevel;
                    UpgradePriceLabel.text = Util.ParseString(updgradeprice);
                    // Recomputes both bulk prices and covers from the raised level and the reduced
                    // gold.
                    SetUpgradeSprite(true);

                    UnitySingleTon<EffectMgr>.Instance.UIPlay("Efx-QuestUpgrade", QuestTexture.gameObject);

                    // Takes a "Level Up Panel" from the pool, sets it to layer 8, anchors it at
                    // the quest texture, then activates it and calls Go.
                    LabelAlphaComponent level = UnitySingleTon<ObjectPooling>.Instance.GetObject("Level Up Panel").GetComponent<LabelAlphaComponent>();
                    level.gameObject.layer = 8;
                    level.CreatePos = QuestTexture.gameObject.transform;

                    level.gameObject.SetActive(true);
                    level.Go();

				}
			}
		}
	}

    /// <summary>
    /// Handles both an unopened and an opened quest. An unopened quest is paid for with
    /// CalcOpenGold and opened at level 1. An opened quest buys one level at the unit price times
    /// UpgradeLevel; for example, unit 5 at level 3 costs 15, moves to level 4 and shows a next
    /// price of 20.
    /// </summary>
    void OnClickGold(GameObject ptr)
    {
        foreach (QuestCellData data in SingleTon<PlayerMgr>.Instance.Quest)
        {
            if (data.DB.Index == m_CellData.DB.Index)
            {
                if (data.Use != 1)
                {
                    BigInteger openprice = data.CalcOpenGold;
                    bool minus = SingleTon<PlayerMgr>.Instance.SetGold(GoodsType.Gold, SpendType.Minus, openprice);
                    if (minus == false)
                    {
                       return;
                    }

                    // Use and UpgradeLevel are set before Refresh so it draws the opened layout.
                    // The slider is then forced full after Refresh.
                    data.Use = 1;
                    data.UpgradeLevel = 1;
                    Refresh();
                    Slider.value = 1f;

                    // Opening the quests with DB.Index 1 or 2 passes fixed values to the tutorial
                    // calls. Only index 1 also calls TutorialAdd.
                    if (data.DB.Index == 1)
                    {
                        SingleTon<PlayerMgr>.Instance.TutorialAdd(2);
                        if (SingleTon<PlayerMgr>.Instance.TutorialCompare(4) == false) // 게임소토리 
                        {
                            SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_3);
                        }
                    }
						
                    else if (data.DB.Index == 2)
                    {
                        if (SingleTon<PlayerMgr>.Instance.TutorialCompare(16) == false) // 마스터일러스트레이터
                        {
                            SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_5);
                        }
                    }
                    // Opening consumes the click, so the same click never also buys a level.
                    return;
                }

                BigInteger upgradeprice = new BigInteger(data.CalcUpgradeGold);
                upgradeprice = upgradeprice * data.UpgradeLevel;

                bool isMinus = SingleTon<PlayerMgr>.Instance.SetGold(GoodsType.Gold, SpendType.Minus, upgradeprice);
                if (isMinus == false) //아니라면 리턴
                    return;

                data.UpgradeLevel = data.UpgradeLevel + 1;
                QuestLevelLabel.text = "Lv." + data.UpgradeLevel;
                BigInteger reward = data.CalcGetGold;
                GoldLabel.text = Util.ParseString(reward); 

                BigInteger updgradeprice = data.CalcUpgradeGold * data.UpgradeLevel;
                UpgradePriceLabel.text = Util.ParseString(updgradeprice);

                
                    // Only purchases that SetGold accepts reach this point. On the third recorded
                    // time, a span under 1.5 seconds shows the bulk buttons for two seconds.
                    // Either way the list is cleared, so clicks are judged in groups of three. For
                    // example, times 10.0, 10.6 and 11.2 span 1.2 and show the buttons, while
                    // 10.0, 10.9 and 11.8 span 1.8 and do not.
                    if (GoldClickTime.Count < 3)
                        GoldClickTime.Add(RealTime.time);

                    if (GoldClickTime.Count == 3)
                    {
                        float second = GoldClickTime[2] - GoldClickTime[0];
                        if (second < 1.5f)
                        {
                            SetUpgradeSprite(true);
                            EnableSecond = 2f;
                            GoldClickTime.Clear();
                        }
                        else
                            GoldClickTime.Clear();
                    }

                UnitySingleTon<EffectMgr>.Instance.UIPlay("Efx-QuestUpgrade", QuestTexture.gameObject);
                LabelAlphaComponent level = UnitySingleTon<ObjectPooling>.Instance.GetObject("Level Up Panel").GetComponent<LabelAlphaComponent>();
                level.gameObject.layer = 8;
                level.CreatePos = QuestTexture.gameObject.transform;

                level.gameObject.SetActive(true);
                level.Go();
                
                break;
            }
        }
    }

    /// <summary>
    /// Starts the timer only when EndTimeTick is 0, so clicks while a quest is running do nothing.
    /// The end is GameTime plus CalcEndTime seconds, stored as ticks. Refresh enables this collider
    /// only in the opened layout.
    /// </summary>
    void OnClickTexture(GameObject ptr)
    {
        if (m_CellData.EndTimeTick == 0)
        {
            m_CellData.Click = 1;
            SetActiveTouch(false);

            m_CellData.EndTimeTick = SingleTon<PlayerMgr>.Instance.GameTime.AddSeconds( (double)m_CellData.CalcEndTime).Ticks;
        }

    }

    void SetActiveTouch(bool value)
    {
        TouchLabel.gameObject.SetActive(value);
        TouchSprite.gameObject.SetActive(value);
    }


    /// <summary>
    /// Carries a per-quest update. DBIndex selects the cell, Progress is the slider value and Time
    /// is the label text. Value is a flag whose meaning depends on which handler receives it.
    /// </summary>
    public struct UpdateStruct
    {
        public int DBIndex;
        public float Progress;
        public string Time;
        public bool Value;

    }

    /// <summary>
    /// Can show the touch prompt when Value is true but never hides it; UpdateActiveTouch handles
    /// hiding.
    /// </summary>
    void UpdateCell(QuestCell.UpdateStruct stru)
    {
        if (m_CellData.DB.Index == stru.DBIndex)
        {
            Slider.value = stru.Progress;
            TimeLabel.text = stru.Time;

            if (TouchLabel.gameObject.activeSelf == false && stru.Value == true)
            {
                TouchLabel.gameObject.SetActive(true);
                TouchSprite.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// A true Value leaves only the gold button usable under the cover, and false blocks both. This
    /// replaces whatever cover state Refresh set, including in the opened layout.
    /// </summary>
    void UpdateGoldCell(QuestCell.UpdateStruct stru)
    {
        if (m_CellData.DB.Index == stru.DBIndex)
        {
            if(stru.Value == true)
                SetCover(true, true);
            else
                SetCover(true, false);    
        }
    }

    /// <summary>
    /// Refreshes bulk prices only while the two-second window is still running.
    /// </summary>
    void UpdateUpgradeInfo(QuestCell.UpdateStruct stru)
    {
        if (m_CellData.DB.Index == stru.DBIndex)
        {
            if (EnableSecond <= 0)
                return;
            SetUpgradeSprite(true);
        }
    }


    /// <summary>
    /// Ignores the struct and its DBIndex and redraws the bound quest, so every cell receiving it
    /// refreshes.
    /// </summary>
    void ClearCell(QuestCell.UpdateStruct stru)
    {
        Refresh();
    }

    void UpdateActiveTouch(QuestCell.UpdateStruct stru)
    {
        if (m_CellData.DB.Index == stru.DBIndex)
        {
            SetActiveTouch(false);
        }
    }

    /// <summary>
    /// Uses the same test as the opened branch of Refresh: the gold cover shows when gold is below
    /// the unit price times the level.
    /// </summary>
    void UpdateGoldSprite()
    {
        if (SingleTon<PlayerMgr>.Instance.Gold < m_CellData.CalcUpgradeGold * m_CellData.UpgradeLevel)
        {
            GoldCoverSprite.gameObject.SetActive(true);
        }
        else
        {
            GoldCoverSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws one of two layouts depending on Use. An unopened quest shows its base reward and time,
    /// hides the level, touch prompt and slider, and shows the open price at y -2. An opened quest
    /// shows computed values and the next upgrade price at y -18, with a "+AddGold" label.
    /// </summary>
    void Refresh()
    {
        TitleLabel.text = m_CellData.DB.Name;
        QuestTexture.selectTextureNum = m_CellData.DB.Icon;
        TouchLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000165);
        QuestLevelLabel.text = "Lv." + m_CellData.UpgradeLevel;

        BigInteger reward;
        if (m_CellData.Use == 0)
            reward = m_CellData.DB.GetGold;
        else
            reward = m_CellData.CalcGetGold;

        GoldLabel.text = Util.ParseString(reward);

        if (m_CellData.Use == 0)
        {
            TimeLabel.text = Util.ParseSecond(m_CellData.DB.Time);
            TouchLabel.gameObject.SetActive(false);
            TouchSprite.gameObject.SetActive(false);
            QuestLevelLabel.gameObject.SetActive(false);
            Slider.alpha = 0.0f;
            UpgradePlusLabel.text = "";
            UpgradePriceLabel.text = Util.ParseString(m_CellData.CalcOpenGold);
            GoldSprite.transform.localPosition = new Vector3(GoldSprite.transform.localPosition.x, -2f, GoldSprite.transform.localPosition.z);
			UpgradePriceLabel.transform.localPosition = new Vector3(UpgradePriceLabel.transform.localPosition.x, -2f, UpgradePriceLabel.transform.localPosition.z);
            // Open price above gold blocks both colliders, while an affordable price leaves the
            // gold button clickable under the cover.
            if (m_CellData.CalcOpenGold > SingleTon<PlayerMgr>.Instance.Gold)
            {
                SetCover(true, false);
            }
            else
            {
                SetCover(true, true);
            }
            GoldCoverSprite.gameObject.SetActive(false);
        }
        else
        {
            TimeLabel.text = Util.ParseSecond(m_CellData.CalcEndTime);
            // The prompt is shown first and then hidden if the quest has been clicked, is running
            // or is on Auto, so it remains only for an idle, never-clicked, manual quest.
            SetActiveTouch(true);

            if (m_CellData.Click == 1)
                SetActiveTouch(false);

            if (m_CellData.EndTimeTick != 0)
                SetActiveTouch(false);

            if (m_CellData.Auto == 1)

                SetActiveTouch(false);

            QuestLevelLabel.gameObject.SetActive(true);
            Slider.alpha = 1.0f;        
            // The slider is set full only when no timer is running. While a quest runs, its value
            // comes from UpdateCell.
            if(m_CellData.EndTimeTick == 0)
                Slider.value = 1.0f;

            SetCover(false,false);

            if (SingleTon<PlayerMgr>.Instance.Gold < m_CellData.CalcUpgradeGold * m_CellData.UpgradeLevel)
            {
                GoldCoverSprite.gameObject.SetActive(true);
            }
            else
            {
                GoldCoverSprite.gameObject.SetActive(false);
            }
            UpgradePlusLabel.text = "+" + Util.ParseString(m_CellData.DB.AddGold);
            UpgradePriceLabel.text = Util.ParseString(m_CellData.CalcUpgradeGold * m_CellData.UpgradeLevel); 
            GoldSprite.transform.localPosition = new Vector3(GoldSprite.transform.localPosition.x, -18f, GoldSprite.transform.localPosition.z);
			UpgradePriceLabel.transform.localPosition = new Vector3(UpgradePriceLabel.transform.localPosition.x, -18f, UpgradePriceLabel.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Data of any other type is ignored, and the previous binding stays. The timer reset and the
    /// hidden bulk buttons keep a recycled cell from carrying over another quest's purchase window.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
        QuestCellData data = CellData as QuestCellData; 
        if (data == null)
            return;
        m_CellData = data;

        Refresh();

        EnableSecond = 0f;
        SetUpgradeSprite(false);
    }
}
