/*
 * Highlights the indicator for the current page in a grid of RollTabIndex children.
 */
using UnityEngine;

public class RollTabIndexBar : MonoBehaviour {

	public UIGrid tabIndexGrid;
	
	public int CurIndex{
		// Every child is deselected first; an index outside 0..Length-1 leaves none selected.
		set{
			for(int i = 0; i < tabIndexGrid.sortedChild_.Length; i++)
			{
				tabIndexGrid.sortedChild_[i].GetComponent<RollTabIndex>().Selected = false;
			}
			
			if(value < tabIndexGrid.sortedChild_.Length && value >= 0)
			{
				tabIndexGrid.sortedChild_[value].GetComponent<RollTabIndex>().Selected = true;
			}
		}
	}
}
