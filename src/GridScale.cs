/*
 * Makes each UIGrid cell one screen wide, then has the grid reposition its children.
 */
using UnityEngine;

public class GridScale : MonoBehaviour {
	private UIGrid grid;
	
	void Start () {
		grid = GetComponent<UIGrid>();
		if(grid)
		{
			grid.cellWidth = Screen.width;
			grid.repositionNow = true;
		}
	}
}
