/*
 * Places an icon in three columns over a 100-unit cell. Index 0 sits at (-50, 50), index 4 at (0,
 * -50), with rows 100 units apart.
 */
using UnityEngine;

public class UICharacterGridPlayerIcon : UIPlayerIcon
{
	private Vector2 cellSize = new Vector2(100f, 100f);

	public void SetPositionByIndex(UICharacterGridCell targetCell, int index)
	{
		Vector2 topLeftCorner = new Vector2(-cellSize.x, cellSize.y) * 0.5f;
		Vector2 gridSlot = new Vector2(index % 3, -Mathf.FloorToInt(index / 3f) * 2f);
		SetAnchoredPosition(topLeftCorner + Vector2.Scale(cellSize, gridSlot) * 0.5f);
	}
}
