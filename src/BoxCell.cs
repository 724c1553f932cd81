/*
 * Shows one timed box in a reusable scroll list and drives its lifecycle. An unopened box can be
 * started or removed. A started box counts down in Update until it completes, and can be finished
 * early for 20 carat or shortened through an ad. A completed box can be claimed. BoxCellData holds
 * the state that the click handlers change and that Refresh and Update read, so UpdateData must
 * have run before a cell reacts to clicks or frames.
 */
using UnityEngine;

public class BoxCell : UIReuseScrollViewCell
{
	private UILabel m_NameLabel;
	private UISprite m_BoxSprite;
	private UISlider m_TimeSlider;
	private UILabel m_TimeLabel;
	private UISprite m_LeftSprite;
	private UILabel m_LeftNormalLabel;
	private UISprite m_LeftBottomCaratSprite;
	private UILabel m_LeftBottomCaratLabel;
	private UILabel m_LeftTopLabel;
	private UISprite m_RightSprite;
	private UILabel m_RightNormalLabel;
	private UISprite m_OpenSprite;
	private UILabel m_OpenLabel;
	private UISprite m_ExplanSprite;
	private UILabel m_ExplanLabel;
	
	private GameObject m_CellObjects;
	
	/// <summary>
	/// Set by UpdateData and shared with the popups, ad flow and reward call, which receive this
	/// same object, so changes made here are seen by them.
	/// </summary>
	private BoxCellData m_CellData;

	public BoxCell()
	{
	}
	
	/// <summary>
	/// Finds widgets by exact child name; a renamed child leaves its field null. The cell itself
	/// and the Left, Right and Open sprites all get click handlers.
	/// </summary>
	public void Awake()
	{
		UIEventListener.Get(gameObject).onClick = OnClickCell;
		
		Transform[] nTransform = GetComponentsInChildren<Transform>();
		for(int i = 0;i < nTransform.Length; i++)
		{
			switch(nTransform[i].name)
			{
				case "Name Label"			: {m_NameLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Box Sprite"			: {m_BoxSprite = nTransform[i].GetComponent<UISprite>(); break;}
				case "Time Slider"			: {m_TimeSlider = nTransform[i].GetComponent<UISlider>(); break;}
				case "Time Label"			: {m_TimeLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Left Sprite"			: {m_LeftSprite = nTransform[i].GetComponent<UISprite>(); UIEventListener.Get(m_LeftSprite.gameObject).onClick = OnClickSprite; break;}
				case "Left Normal Label"	: {m_LeftNormalLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Left Bottom Carat Sprite" : {m_LeftBottomCaratSprite = nTransform[i].GetComponent<UISprite>(); break;}
				case "Left Bottom Carat Label"	: {m_LeftBottomCaratLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Left Top Label"		: {m_LeftTopLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Right Sprite"			: {m_RightSprite = nTransform[i].GetComponent<UISprite>(); UIEventListener.Get(m_RightSprite.gameObject).onClick = OnClickSprite; break;}
				case "Right Normal Label"	: {m_RightNormalLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Open Sprite"			: {m_OpenSprite = nTransform[i].GetComponent<UISprite>(); UIEventListener.Get(m_OpenSprite.gameObject).onClick = OnClickSprite; break;}
				case "Open Label"			: {m_OpenLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Explan Sprite"		: {m_ExplanSprite = nTransform[i].GetComponent<UISprite>(); break;}
				case "Explan Label"			: {m_ExplanLabel = nTransform[i].GetComponent<UILabel>(); break;}
				case "Cell Objects"			: {m_CellObjects = nTransform[i].gameObject; break;}
			}
		}
		
		// Keeps Update idle until UpdateData supplies a box.
		m_CellData = null;
	}
	
	void OnClickCell(GameObject ptr)
	{
		// Explanation rows have no box, so clicking them opens no info popup.
		if(m_CellData.Explan)
			return;
		
		UnitySingleTon<UIMgr>.Instance.BoxInfoPopup.SetActive(true, m_CellData);
	}
	
	public override void UpdateData(IReuseCellData CellData)
	{
		BoxCellData nData = CellData as BoxCellData;
		// Data of another type is ignored and the cell keeps showing its previous box.
		if(nData == null) return;
		
		m_CellData = nData;
		
		Refresh();
	}
	
	/// <summary>
	/// Lays the cell out for one of four cases: explanation row, unopened box, running box, or
	/// finished box. It resets every widget it uses because cells are reused for other boxes.
	/// </summary>
	void Refresh()
	{
		if(m_CellData.Explan)
		{
			m_CellObjects.SetActive(false);
			m_ExplanSprite.gameObject.SetActive(true);
			m_ExplanLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000088);
			return;
		}
		else {
			m_CellObjects.SetActive(true);
			m_ExplanSprite.gameObject.SetActive(false);
		}
		
		m_NameLabel.text = m_CellData.DB.Name;
		m_BoxSprite.spriteName = "box_" + m_CellData.DB.Index;
		
		if(m_CellData.Open == false)
		{
			m_LeftNormalLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000038);//오픈
			m_RightNormalLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000039);//제거
			
			// A TimeSpan tick is 100 ns, so 600,000,000 ticks make one minute; EndMinute 90 shows
			// "01:30:00".
			System.TimeSpan nTimeSpan = new System.TimeSpan((long)m_CellData.DB.EndMinute * 600000000);
			m_TimeLabel.text = nTimeSpan.ToString();
			m_TimeSlider.value = 1.0f;
			
			//왼쪽 버튼이 열기가 될때
			m_LeftBottomCaratSprite.gameObject.SetActive(false);
			m_LeftBottomCaratLabel.gameObject.SetActive(false);
			m_LeftTopLabel.gameObject.SetActive(false);
			m_LeftSprite.gameObject.SetActive(true);
			m_LeftNormalLabel.gameObject.SetActive(true);
			m_RightSprite.gameObject.SetActive(true);
			m_RightNormalLabel.gameObject.SetActive(true);
			m_OpenSprite.gameObject.SetActive(false);
			// Puts the left button back in its two-button spot, since the running-box branch
			// without an ad may have moved it.
			m_LeftSprite.transform.localPosition = new Vector3(159.0f, -57.0f, 0.0f);
		}
		else
		{
			if(m_CellData.Success == true)
			{
				//오픈상태
				m_OpenLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000038);
				// Slider runs from 1 when full time remains down to 0 when done.
				m_TimeSlider.value = 0.0f;
				m_TimeLabel.text = "00:00:00";
				
				m_LeftSprite.gameObject.SetActive(false);
				m_RightSprite.gameObject.SetActive(false);
				m_OpenSprite.gameObject.SetActive(true);
			}
			else
			{
				m_LeftTopLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000040);
				// Matches the 20 carat that the left button spends in OnClickSprite.
				m_LeftBottomCaratLabel.text = "20";
				m_RightNormalLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000041);//단축
				
				// With an ad available, both the carat and ad buttons show; otherwise the left
				// button moves right to take the freed space and the ad button hides.
				if(UnitySingleTon<AdMovieHelper>.Instance.CheckAdMovie())
				{
					m_LeftSprite.transform.localPosition = new Vector3(159.0f, -57.0f, 0.0f);
					m_RightSprite.gameObject.SetActive(true);
				}
				else
				{
					m_LeftSprite.transform.localPosition = new Vector3(223.0f, -57.0f, 0.0f);
					m_RightSprite.gameObject.SetActive(false);
				}
				
				m_LeftSprite.gameObject.SetActive(true);
				m_OpenSprite.gameObject.SetActive(false);

				m_LeftNormalLabel.gameObject.SetActive(false);
				m_LeftBottomCaratSprite.gameObject.SetActive(true);
				m_LeftBottomCaratLabel.gameObject.SetActive(true);
				m_LeftTopLabel.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Dispatches by the clicked child's name; the meaning of Left and Right depends on whether the
	/// box has been opened.
	/// </summary>
	void OnClickSprite(GameObject obj)
	{
		switch(obj.name)
		{
			case "Left Sprite":
			{
				if(m_CellData.Open == false)
				{
					m_CellData.Open = true;
					// Starts the countdown: EndTime is game time plus the box duration, and Update
					// measures against it.
					m_CellData.EndTime = SingleTon<PlayerMgr>.Instance.GameTime.AddMinutes(System.Convert.ToDouble(m_CellData.DB.EndMinute));
					Refresh();
					UnitySingleTon<UIMgr>.Instance.CompareNewSprite();
				}
				else
				{
					//캐럿 20
					bool nSpend = SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Minus, 20);
					if(nSpend)
					{
						m_CellData.Success = true;
						Refresh();
					}
				}
				break;
			}
			case "Right Sprite":
			{
				if(m_CellData.Open == false)
				{
					// Removal goes through a yes/no popup that is handed this box, so nothing is
					// removed until it is confirmed there.
					UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000822), m_CellData, UiYesNoPopupType.RemoveBox);
				}
				else if(true == m_CellData.Open)
				{
					//광고시청
					SingleTon<PlayerMgr>.Instance.AdsType = AdsRewardType.DecreaseBoxOpenTime;
					// Reward type and target box are stored on PlayerMgr before the ad plays, so
					// whatever handles the ad reward knows which box to shorten.
					SingleTon<PlayerMgr>.Instance.AdsObject = m_CellData;
					UnitySingleTon<AdMovieHelper>.Instance.PlayAd();
				}
				break;
			}
			case "Open Sprite":
			{
				// Only reachable in the finished state, where Refresh shows the Open sprite.
				SingleTon<PlayerMgr>.Instance.RewardBox(m_CellData, false, false);
				break;
			}
		}
	}
	
	/// <summary>
	/// Runs every frame only for a started, unfinished box and refreshes the countdown text and
	/// slider from game time.
	/// </summary>
	void Update()
	{
		if(m_CellData == null)
			return;
		
		if(m_CellData.Open == false)
			return;
		
		if(m_CellData.Success == true)
			return;
		
		System.TimeSpan nDurationTimeSpan = m_CellData.EndTime - SingleTon<PlayerMgr>.Instance.GameTime;
		
		// Uses TotalHours so long timers don't wrap at a day; 25 h 3 min 7 s remaining shows
		// "25:03:07", and 1 h 5 min 7 s shows "01:05:07".
		string H = nDurationTimeSpan.TotalHours < 10 ? string.Concat('0', (int)nDurationTimeSpan.TotalHours) : ((int)nDurationTimeSpan.TotalHours).ToString();
        string M = nDurationTimeSpan.Minutes < 10 ? string.Concat('0', nDurationTimeSpan.Minutes) : nDurationTimeSpan.Minutes.ToString();
        string S = nDurationTimeSpan.Seconds < 10 ? string.Concat('0', nDurationTimeSpan.Seconds) : nDurationTimeSpan.Seconds.ToString();
        string time = H + ':' + M + ':' + S;
		
		// Once time runs out the box is marked finished and Refresh shows the Open button with
		// "00:00:00".
		if(nDurationTimeSpan.TotalSeconds <= 0)
		{ 
			m_CellData.Success = true;
			Refresh();
		}
		else if(time.Equals(m_TimeLabel.text) == false)
		{
			m_TimeLabel.text = time;
			// Remaining fraction of the full duration: 1800 s left on a 60-minute box gives 0.5.
			float nValue = (float)(nDurationTimeSpan.TotalSeconds / (m_CellData.DB.EndMinute * 60));
			m_TimeSlider.value = nValue;
		}
	}
}


/// <summary>
/// Per-box state for BoxCell: Open is set when the timer starts, Success when it ends or is paid
/// off, and EndTime holds the finish moment in game time.
/// </summary>
public class BoxCellData : IReuseCellData
{
	public int				m_Index;
	public int				Index { get { return m_Index; } set { m_Index = value; } }
	
	public DBBox			DB;
	
	public System.DateTime	EndTime;
	public bool 			Success;
	public bool				Open;
	
	
	/// <summary>
	/// Marks an explanation row; Refresh then shows only the explanation text and ignores the other
	/// fields.
	/// </summary>
	public bool				Explan;
	
	public BoxCellData()
	{}
	
	public BoxCellData(DBBox db)
	{
		DB		= db;
		Open	= false;
	}
}
