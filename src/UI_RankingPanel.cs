/*
 * Ranking panel with four tabs, each tied to one list tag on the ranking server. Show asks for a
 * ranking name if none is set, otherwise submits local best scores, then loads the selected tab.
 * Loading a tab clears the grid and sends two requests, the top list and the player's own rank.
 * Their callbacks drop failed replies and replies for a tab no longer selected, so late replies
 * cannot fill another tab. A tab counts as selected when its toggle's GetState() returns false.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 排行界面
/// </summary>
public class UI_RankingPanel : UI_PanelBase 
{
	/// <summary>
	/// These tags name the server lists and are matched against RankingListName in replies to find
	/// which tab a reply belongs to.
	/// </summary>
	public const string Tag_HeartLevel = "HeartLevel";
	public const string Tag_Photo = "Photo";
	public const string Tag_ZhaoCha = "ZhaoCha";
	public const string Tag_PinTu = "PinTu";
	
	public GameObject rankingUIItemPrefab_;
	public UILabel panelTitleLabel_;
	public UILabel headerLabel_1_;
	public UILabel headerLabel_2_;
	public UILabel myDescLabel_;
	
	public UIGrid grid_;
	
	public UI_ToggleButton toggleBtn_HeartLevel_;
	public UI_ToggleButton toggleBtn_Photo_;
	public UI_ToggleButton toggleBtn_ZhaoCha_;
	public UI_ToggleButton toggleBtn_PinTu_;
	
	public UI_InputRankingNameDialog inputRankingNameDialog_;
	
	void OnCloseButton ()
	{
		Hide();
	}
	
	public override void Show ()
	{	
		base.Show ();
		
		// -- 检查并开启最初输入名字
		if (Player.Instance.rankingRoleName_ == string.Empty)
		{
			// Without a name nothing is submitted here, but the selected list still loads below.
			ShowInputName();
		}		
		else 
		{
			// -- 自动提交最大数据
			SubmitData ();
		}
		
		GetCurrentByToggleButton();
	}
	
	/// <summary>
	/// 获取当前页，默认在第一页
	/// </summary>
	private void GetCurrentByToggleButton()
	{
		// Checks tabs in fixed order and loads the first selected one; if none reports selected,
		// nothing is requested.
		if (!toggleBtn_HeartLevel_.GetState())
		{
			GetRanking_HeartLevel();
		}
		else if (!toggleBtn_Photo_.GetState())
		{
			GetRanking_Photo();
		}
		else if (!toggleBtn_ZhaoCha_.GetState())
		{
			GetRanking_ZhaoCha();
		}
		else if (!toggleBtn_PinTu_.GetState())
		{
			GetRanking_PinTu();
		}			
	}
	
	public override void Hide ()
	{
		base.Hide ();
		// 清除 grid中的items
		ClearGrid();
	}
	
	private void ShowInputName()
	{
		inputRankingNameDialog_.Show ();
	}
	
	/// <summary>
	/// Each submit callback reloads its own list through UIManager's ranking panel when that list's
	/// tab is selected, so that panel must exist when the replies arrive.
	/// </summary>
	public static void SubmitData ()
	{		
		// 亲密度
		RankingRequest heartLevelRequest = new RankingRequest(UI_RankingPanel.Tag_HeartLevel);
		// A new RankingManager is created for each request, here and in the GetRanking methods.
		new RankingManager().SubmitLocalTopToServer(heartLevelRequest, OnSubmit_Relation);			
		
		// 照相
		RankingRequest photoRequest = new RankingRequest(UI_RankingPanel.Tag_Photo);
		new RankingManager().SubmitLocalTopToServer(photoRequest, OnSubmit_Photo);
			
		// 找茬
		RankingRequest zhaoChaRequest = new RankingRequest(UI_RankingPanel.Tag_ZhaoCha);
		new RankingManager().SubmitLocalTopToServer(zhaoChaRequest, OnSubmit_ZhaoCha);
			
		// 拼图
		RankingRequest pinTuRequest = new RankingRequest(UI_RankingPanel.Tag_PinTu);
		new RankingManager().SubmitLocalTopToServer(pinTuRequest, OnSubmit_Pintu);
	}
	
	#region 回调
	/// <summary>
	/// Reloads whether or not the submit succeeded, so a failed submit still refreshes the
	/// heart-level list when its tab is selected.
	/// </summary>
	private static void OnSubmit_Relation (RankingResponse response)
	{
		LConsole.Log ("提交回调 : " + response.RankingListName + "  ;  suc : " + response.Success);
		
		// -- 自身排行更改，并重新加载排行
		if (!UIManager.Instance.rankingPanel_.toggleBtn_HeartLevel_.GetState())
			UIManager.Instance.rankingPanel_.GetRanking_HeartLevel();
	}
	
	/// <summary>
	/// Same as OnSubmit_Relation, for the photo list.
	/// </summary>
	private static void OnSubmit_Photo (RankingResponse response)
	{
		LConsole.Log ("提交回调 : " + response.RankingListName + "  ;  suc : " + response.Success);
		
		// -- 自身排行更改，并重新加载排行
		if (!UIManager.Instance.rankingPanel_.toggleBtn_Photo_.GetState())
			UIManager.Instance.rankingPanel_.GetRanking_Photo();
	}
	
	/// <summary>
	/// Same as OnSubmit_Relation, for the ZhaoCha list.
	/// </summary>
	private static void OnSubmit_ZhaoCha (RankingResponse response)
	{
		LConsole.Log ("提交回调 : " + response.RankingListName + "  ;  suc : " + response.Success);
		
		// -- 自身排行更改，并重新加载排行
		if (!UIManager.Instance.rankingPanel_.toggleBtn_ZhaoCha_.GetState())
			UIManager.Instance.rankingPanel_.GetRanking_ZhaoCha();
	}
	
	/// <summary>
	/// Same as OnSubmit_Relation, for the PinTu list.
	/// </summary>
	private static void OnSubmit_Pintu (RankingResponse response)
	{
		LConsole.Log ("提交回调 : " + response.RankingListName + "  ;  suc : " + response.Success);
		
		// -- 自身排行更改，并重新加载排行
		if (!UIManager.Instance.rankingPanel_.toggleBtn_PinTu_.GetState())
			UIManager.Instance.rankingPanel_.GetRanking_PinTu();
	}
	#endregion 回调
	
	
	/// <summary>
	/// The same request goes to the list and own-rank calls; the grid and own-rank label are
	/// emptied so the previous tab's data is not shown while the replies are pending.
	/// </summary>
	public void GetRanking_HeartLevel()
	{
		ClearGrid();
		
		LConsole.Log (" #### 请求亲密度等级排行信息 ");
		RankingRequest req = new RankingRequest(Tag_HeartLevel);
		new RankingManager().GetServerRankingList(req, RankCallBack_Relation);
		new RankingManager().GetServerMyRanking(req, OnMyRankingCallBack);	
		
		myDescLabel_.text = string.Empty;
	}
	
	public void GetRanking_Photo ()
	{
		ClearGrid();
		
		LConsole.Log (" #### 请求照相排行信息 ");
		RankingRequest req = new RankingRequest(Tag_Photo);
		// All four tabs share RankCallBack_Relation, which tells the lists apart by
		// RankingListName.
		new RankingManager().GetServerRankingList(req, RankCallBack_Relation);
		new RankingManager().GetServerMyRanking(req, OnMyRankingCallBack);
		
		myDescLabel_.text = string.Empty;
	}
	
	public void GetRanking_ZhaoCha ()
	{
		ClearGrid();
		
		LConsole.Log  (" #### 请求找茬排行信息 ");
		RankingRequest req = new RankingRequest(Tag_ZhaoCha);
		new RankingManager().GetServerRankingList(req, RankCallBack_Relation);
		new RankingManager().GetServerMyRanking(req, OnMyRankingCallBack);
		
		myDescLabel_.text = string.Empty;
	}
	
	public void GetRanking_PinTu ()
	{
		ClearGrid();
		
		LConsole.Log  (" #### 请求拼图排行信息 ");
		RankingRequest req = new RankingRequest(Tag_PinTu);
		new RankingManager().GetServerRankingList(req, RankCallBack_Relation);
		new RankingManager().GetServerMyRanking(req, OnMyRankingCallBack);
		
		myDescLabel_.text = string.Empty;
	}
	
	#region 回调
	/// <summary>
	/// Builds the grid from a list reply. A reply whose name matches none of the four tags passes
	/// every check and is shown.
	/// </summary>
	private void RankCallBack_Relation (RankingResponse response)
	{
		LConsole.Log ("请求排行信息 回调 : " + response.RankingListName + "  ;  suc : " + response.Success);
		
		if (!response.Success)
		{
			return;
		}
		
		//由于是异步请求数据，背影转换了 有可能在toggle的显示 中显示错误数据 2013.02.05
		if (response.RankingListName == UI_RankingPanel.Tag_HeartLevel 
			&& toggleBtn_HeartLevel_.GetState())
		{
			LConsole.Log("当前不在 ： " + response.RankingListName);
			return;
		}
		
		if (response.RankingListName == UI_RankingPanel.Tag_Photo 
			&& toggleBtn_Photo_.GetState())
		{
			LConsole.Log("当前不在 ： " + response.RankingListName);
			return;
		}
		
		if (response.RankingListName == UI_RankingPanel.Tag_ZhaoCha 
			&& toggleBtn_ZhaoCha_.GetState())
		{
			LConsole.Log("当前不在 ： " + response.RankingListName);
			return;
		}
		
		if (response.RankingListName == UI_RankingPanel.Tag_PinTu 
			&& toggleBtn_PinTu_.GetState())
		{
			LConsole.Log("当前不在 ： " + response.RankingListName);
			return;
		}
		
		
		// Cleared again because one tab can be loaded twice, by Show and by a submit callback;
		// without this the second reply's rows would be added after the first's.
		ClearGrid();
		
		for (int i = 0; i < response.RankingInfoList.Count; ++i)
		{
			RankingInfo  oneInfo = response.RankingInfoList[i];
			GameObject itemObject = GameObject.Instantiate(rankingUIItemPrefab_) as GameObject;
			
			// Zero-padded so alphabetical order matches list order, e.g. 12 becomes 0012.
			itemObject.name = i.ToString("D4");
			
			itemObject.transform.parent = grid_.transform;
			
			itemObject.transform.localScale = Vector3.one;
			
			RankingUIItem itemScript = itemObject.GetComponent<RankingUIItem>();
			
			itemScript.numLabel_.text = (i+1).ToString();
			
			itemScript.nameLabel_.text = oneInfo.UserName;
			
			itemScript.descLabel_.text = oneInfo.Score.ToString();
			
			// 自己字体色为特殊色
			if (oneInfo.Uid == SystemInfo.deviceUniqueIdentifier)
			{
				Color32 newColor = new Color32(0, 125, 200, 255);
				itemScript.numLabel_.color = newColor;
				itemScript.nameLabel_.color = newColor;
				itemScript.descLabel_.color = newColor;
				
				// 自己的排名说明
				myDescLabel_.text = (i+1).ToString();
			}
			
			LConsole.Log("排行信息 ： " + i + ";  " + oneInfo.UserName + "  ;  " + oneInfo.Score);
			     
			// limit the list length; remove the condition to show all entries.
			if (i >= 99)
			{
				// i is 99 on the 100th entry, so at most 100 rows are created.
				break;
			}
		}

		// Lays out the new children in the grid.
		grid_.repositionNow = true;
	}
	
	/// <summary>
	/// This and RankCallBack_Relation both write myDescLabel_; the later reply wins, this one with
	/// MyRanking, the list reply with the row position.
	/// </summary>
	private void OnMyRankingCallBack (RankingResponse response)
	{
		// A null response or null MyRanking is logged and ignored before Success is read.
		if (response != null && response.MyRanking != null)
		{
		}
		else {

			LConsole.Log ("response == null || response.MyRanking == null");			
			return;			
		}
		
		if (!response.Success)
		{
			return;
		}
		
		// A reply for a list whose tab is not selected leaves the label as it is.
		if ((response.RankingListName == Tag_HeartLevel && toggleBtn_HeartLevel_.GetState())
			|| (response.RankingListName == Tag_Photo && toggleBtn_Photo_.GetState())
			|| (response.RankingListName == Tag_ZhaoCha && toggleBtn_ZhaoCha_.GetState())
			|| (response.RankingListName == Tag_PinTu && toggleBtn_PinTu_.GetState()))
		{
			return;
		}
		
		myDescLabel_.text = response.MyRanking.ToString();
	}
	#endregion 回调
	
	
	/// <summary>
	/// Collects children first, then detaches and destroys them, so the index loop is not disturbed
	/// by children leaving the grid.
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
		
		for (int i = 0; i < gameObjects.Count; ++i)
		{
			Transform trans = gameObjects[i].transform;
			trans.parent = null;
			
			GameObject.Destroy(gameObjects[i]);
		}
	}
	

	
	#region 按钮效果

	/// <summary>
	/// Tab handler: the pressed tab is turned off (selected) first. When state is false, every tab
	/// is reset to on and only this one set off again, then its list loads and the title and header
	/// keys change; when state is true, nothing reloads.
	/// </summary>
	private void On_Relation (bool state)
	{
		toggleBtn_HeartLevel_.SetOff();
		
		if (!state)
		{
			toggleBtn_HeartLevel_.ResetToOn();
			toggleBtn_Photo_.ResetToOn();
			toggleBtn_ZhaoCha_.ResetToOn();
			toggleBtn_PinTu_.ResetToOn();
			
			toggleBtn_HeartLevel_.SetOff();
			
			GetRanking_HeartLevel();
			panelTitleLabel_.localizeText = "rank_heart_level_title";
			headerLabel_1_.localizeText = "rank_header_name";
			headerLabel_2_.localizeText = "rank_header_heart_level";
		}
	}
	
	/// <summary>
	/// Same pattern as On_Relation for the photo list, with the score header.
	/// </summary>
	private void On_Photo (bool state)
	{
		toggleBtn_Photo_.SetOff();
		
		if (!state)
		{
			toggleBtn_HeartLevel_.ResetToOn();
			toggleBtn_Photo_.ResetToOn();
			toggleBtn_ZhaoCha_.ResetToOn();
			toggleBtn_PinTu_.ResetToOn();
			
			toggleBtn_Photo_.SetOff();
			
			GetRanking_Photo();
			panelTitleLabel_.localizeText = "rank_photo_title";
			headerLabel_1_.localizeText = "rank_header_name";
			headerLabel_2_.localizeText = "rank_header_score";
		}
	}
	
	/// <summary>
	/// Same pattern as On_Relation for the ZhaoCha list, with the score header.
	/// </summary>
	private void On_ZhaoCha (bool state)
	{
		toggleBtn_ZhaoCha_.SetOff();
		
		if (!state)
		{
			toggleBtn_HeartLevel_.ResetToOn();
			toggleBtn_Photo_.ResetToOn();
			toggleBtn_ZhaoCha_.ResetToOn();
			toggleBtn_PinTu_.ResetToOn();
			
			toggleBtn_ZhaoCha_.SetOff();
			
			GetRanking_ZhaoCha();
			panelTitleLabel_.localizeText = "rank_zhaocha_title";
			headerLabel_1_.localizeText = "rank_header_name";
			headerLabel_2_.localizeText = "rank_header_score";
		}
	}
	
	/// <summary>
	/// Same pattern as On_Relation for the PinTu list, with the score header.
	/// </summary>
	private void On_PinTu (bool state)
	{
		toggleBtn_PinTu_.SetOff();
		
		if (!state)
		{
			toggleBtn_HeartLevel_.ResetToOn();
			toggleBtn_Photo_.ResetToOn();
			toggleBtn_ZhaoCha_.ResetToOn();
			toggleBtn_PinTu_.ResetToOn();
			
			toggleBtn_PinTu_.SetOff();
			
			GetRanking_PinTu();
			panelTitleLabel_.localizeText = "rank_pintu_title";
			headerLabel_1_.localizeText = "rank_header_name";
			headerLabel_2_.localizeText = "rank_header_score";
		}
	}
	
	#endregion 按钮效果
} // end class UI_RankingPanel
