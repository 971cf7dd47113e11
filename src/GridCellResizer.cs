/*
 * Sets the GridLayoutGroup's cell width so numberOfCellWide cells span the RectTransform's width,
 * and keeps the cell height. It runs at the end of the first frame, after layout has sized the
 * rect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GridCellResizer : MonoBehaviour {

	float width;
	float cellWidth;
	public int numberOfCellWide;
	// Use this for initialization
	void Start () {
		
		StartCoroutine (QueueAction());
	}

	protected IEnumerator QueueAction()
	{
		yield return new WaitForEndOfFrame();

		FitCellSize ();
	}

	public void FitCellSize()
	{
		GridLayoutGroup gridGroup = GetComponent<GridLayoutGroup> ();

		if (gridGroup == null) 
		{
			Debug.Log ("There is no gridlayout");
			return;
		}
		// Zero is treated as 1 to avoid dividing by zero. For example, a width of 900 with 3 cells
		// gives 300 per cell.
		if (numberOfCellWide == 0) {
			numberOfCellWide = 1;
		}

		RectTransform rectTranform = GetComponent<RectTransform> ();

		width = rectTranform.rect.width;
		cellWidth = gridGroup.cellSize.x;
		cellWidth = (width / numberOfCellWide);


		gridGroup.cellSize = new Vector2 (cellWidth, gridGroup.cellSize.y);
	}
}
