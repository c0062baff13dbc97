/*
 * Order history panel: Show puts the hashed device identifier into the info label and builds one
 * row per locally stored purchase record. A successful server sync rebuilds the rows with server
 * records first, coloured red. Rows are rebuilt from scratch on each build and destroyed on Hide.
 * Awake and OnDestroy add and remove the back-button target with the help system.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 订单面板
/// </summary>
public class UI_OrderPanel : UI_PanelBase
{
	public GameObject orderUIItemPfefab_;
	public UIGrid grid_;
	public UILabel infoLabel_;
	public GameObject finger_order_back_button;
	
	/// <summary>
	/// Set by a successful sync; afterwards RefreshOrderList sends no further requests.
	/// </summary>
	private bool hasRefreshOrder_ = false;
	
	void Awake ()
	{
		RegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}
	
	void OnDestroy ()
	{
		UnRegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}
	
	private void RegisterHelpObject()
	{
		DynamicUIManager.Instance.AddHelpObject(finger_order_back_button);
	}
	
	private void UnRegisterHelpObject()
	{
		DynamicUIManager.Instance.RemoveHelpObject(finger_order_back_button);
	}
	
	
	void OnCloseButton ()
	{
		Hide();
	}
	
	public override void Show ()
	{
		base.Show ();
		string infoStr = Localization.instance.Get("info_order_complain");
		// The device identifier is hashed before it is placed in the text, replacing the
		// #DeviceId# placeholder.
		infoStr = infoStr.Replace("#DeviceId#",BuyGoodsRecord.GetMD5Hash(SystemInfo.deviceUniqueIdentifier));
		infoLabel_.text = infoStr;
		CreateUI(null);
	}
	
	private void RefreshOrderList()
	{
		if (hasRefreshOrder_)
		{
			return;
		}
		
		BuyGoodsRecord.SynServerRecord(new BuyGoodsRecord.SynResult(OnRefreshCallBack));
	}
	
	/// <summary>
	/// Only a result code of 1 is treated as success; any other code leaves the list and the flag
	/// untouched.
	/// </summary>
	private void OnRefreshCallBack(int r, List<BuyGoodsRecord> records) 
	{
		if (r==1)
		{
			hasRefreshOrder_ = true;
			CreateUI(records);
		}
	}
	
	public override void Hide ()
	{
		base.Hide ();
		ClearGrid();
	}
 
	/// <summary>
	/// Server records fill indices 0..n-1 in red, then local records from index n onward, so the
	/// first n local records are not shown; null records give n = 0 and all local records. Example:
	/// 2 server and 5 local records give rows 1-2 from the server and rows 3-5 from local indices
	/// 2-4.
	/// </summary>
	public void CreateUI(List<BuyGoodsRecord> records)
	{
		// 清除 grid中的items 目前每次打开都重新创建一次,
		ClearGrid();
	    int addcount=0;
		if(records != null)
		{
			for (int i = 0; i < records.Count; ++i)
			{
				BuyGoodsRecord record = records[i];
				Create_Item(record, i, true);
				addcount++;
			}
		}
		List<BuyGoodsRecord> localrecords=BuyGoodsRecord.GetAllRecord();
		for (int i = addcount; i < localrecords.Count; ++i)
		{
			BuyGoodsRecord record = localrecords[i];
			Create_Item(record, i, false);
		}

		grid_.repositionNow = true;
		
	}
	
	private void Create_Item(BuyGoodsRecord record, int orderNum, bool isRed)
	{
		GameObject itemObject = GameObject.Instantiate(orderUIItemPfefab_) as GameObject;
		
		// Zero-padded so alphabetical order matches index order, e.g. 7 becomes 0007.
		itemObject.name = orderNum.ToString("D4");
		
		itemObject.transform.parent = grid_.transform;
		
		itemObject.transform.localScale = Vector3.one;
		
		string colorStr = string.Empty;
		if (isRed)
		{
			colorStr = "[D30000]";
		}
		
		OrderUIItem itemScript = itemObject.GetComponent<OrderUIItem>();
		
		itemScript.numLabel_.text = colorStr + (orderNum+1).ToString();
		
		// The dictionary indexer throws KeyNotFoundException if the record's Gid has no config
		// entry.
		GoodConfig goodConfig = GoodConfig.dict_[record.Gid];
		
		itemScript.nameLabel_.localizeText = string.Empty;
		itemScript.nameLabel_.text = colorStr + goodConfig.goodName_;
		
		itemScript.guidLabel_.text = colorStr + "订单号:" + record.Id;
		
		// Buydate is Java milliseconds; the date is shown as year-month-day without zero padding.
		System.DateTime dateTime = JavaDateUtils.ConvertJavaMiliSecondToDateTime(record.Buydate);
		string dateStr = dateTime.Year.ToString() + "-" + dateTime.Month.ToString() + "-" + dateTime.Day.ToString();
		itemScript.descLabel_.localizeText = string.Empty;
		itemScript.descLabel_.text = colorStr + dateStr;
	}
 
	/// <summary>
	/// 清除 grid中的items
	/// </summary>
	private void ClearGrid()
	{
		List<GameObject> gameObjects = new List<GameObject>();
		
		// 自动移除所有物品
		for (int index = 0; index < grid_.transform.childCount; ++index)
		{
			Transform childTrans = grid_.transform.GetChild(index);
			
			gameObjects.Add(childTrans.gameObject);
		}
		
		// Children are collected first and only then detached and destroyed, so detaching does not
		// shift the indices the first loop walks; detaching also removes them from the grid before
		// Destroy takes effect at frame end.
		for (int i = 0; i < gameObjects.Count; ++i)
		{
			Transform trans = gameObjects[i].transform;
			trans.parent = null;
			
			GameObject.Destroy(gameObjects[i]);
		}
	}
} // end class UI_OrderPanel
