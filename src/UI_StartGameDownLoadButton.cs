/*
 * Start-screen download button. Clicking it opens the download panel. A coroutine polls every 0.1
 * s for any level-1 pack outside the streaming assets path whose state is 3. It shows the
 * downloading sprite while such a pack exists and the normal sprite otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_StartGameDownLoadButton : MonoBehaviour
{
	public GameObject normalSpriteObj_;
	public GameObject downLoadingSpriteObj_;
	
	private void OnDownLoadStatusButtonClick()
	{
		StartGame.Instance.downLoadPanel_.Show();
	}

	private void Start()
	{
		StartCoroutine("AnimCoroutine");
	}
	
	private IEnumerator AnimCoroutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			
			bool willPlayAnim = false;
			List<PakResConfig> pakConfigList = PakManager.Instance.GetSortedList(1);
			for(int i = 0; i < pakConfigList.Count; ++i)
			{
				PakResConfig cfTemp = pakConfigList[i];
				if(!cfTemp.IsInStreamAssetsPath() && cfTemp.GetState() == 3)
				{
					willPlayAnim = true;
				}
			}
			
			// The sprites are swapped only when the wanted state differs from the current one.
			if(willPlayAnim)
			{
				if(normalSpriteObj_.activeSelf)
				{
					normalSpriteObj_.SetActive(false);
					downLoadingSpriteObj_.SetActive(true);
				}
			}
			else
			{
				if(!normalSpriteObj_.activeSelf)
				{
					normalSpriteObj_.SetActive(true);
					downLoadingSpriteObj_.SetActive(false);
				}
			}
		}
	}
}
