/*
 * Builds eight save-slot entries under a table and fills them from AutoBackUpGame's snapshots,
 * hiding empty ones. The entries read and set isLoadingSave_ so that only one load starts, and
 * canHide_ can block Hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_LoadSavePanel : MonoBehaviour {

	public UITable itemTable_;

	public GameObject loadSaveItemPrefab_;
	
	[HideInInspector]
	public List<UI_LoadSaveUIItem> loadSaveItemList_ = new List<UI_LoadSaveUIItem>();
	
	public bool isLoadingSave_ = false;
	
	[HideInInspector]
	public bool canHide_ = true;
	
	public void CreateUI()
	{			
		isLoadingSave_ = false;
		GameObject prefab = loadSaveItemPrefab_;

		for(int i = 0; i < 8; i++)
		{
			GameObject item = Instantiate(prefab) as GameObject;
			// Zero-padded names "00" to "07" keep text order the same as index order.
			item.name = i.ToString("D2");
			
			UI_LoadSaveUIItem un = item.GetComponent<UI_LoadSaveUIItem>();
			// Each call appends eight new items to loadSaveItemList_ and to the table.
			loadSaveItemList_.Add(un);
			
			item.transform.parent = itemTable_.transform;
			
			item.transform.localScale = Vector3.one;
		}
		
		List<BackUpSnapshot> snapshotList = AutoBackUpGame.Instance.backSnapshotList_;
		for(int i = 0; i < snapshotList.Count; i++)
		{
			BackUpSnapshot snapshot = snapshotList[i];
			loadSaveItemList_[i].snapshot_ = snapshot;
			// Snapshot i fills item i; empty snapshots are still assigned, but their item is
			// deactivated.
			if(snapshot.isEmpty_)
			{
				loadSaveItemList_[i].gameObject.SetActive(false);
			}
			else
			{
				loadSaveItemList_[i].SetContent(snapshot.index_, snapshot.heartLevel_, snapshot.heartValue_, snapshot.saveTime_);
			}
		}
				
		// repositionNow makes the table lay out the new children.
		itemTable_.repositionNow = true;
	}

	public void Show(){
		this.gameObject.SetActive(true);
	}
	
	public void Hide(){
		if(canHide_ == false)
		{
			return;
		}
		
		this.gameObject.SetActive(false);
	}
	
	public void OnCloseBtnClick(){
		Hide();
	}
}
