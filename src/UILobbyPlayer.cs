using UnityEngine;

public class UILobbyPlayer : MonoBehaviour
{
	public int playerID;

	public PlayerType playerType;

	public Character character;

	public int team;

	/// <summary>
	/// Leaves the cell for the nearest other cell of the grid (by index) that is not Ready.
	/// </summary>
	public void SelectClosestAvailableGridCell(UICharacterGridCell cell)
	{
		UIMenuLobby lobbyMenu = Singleton<UIManager>.Instance.GetMenu(UIMenuBase.MenuType.Lobby) as UIMenuLobby;
		UICharacterGridCell closestCell = null;
		foreach (UICharacterGridCell gridCell in lobbyMenu.gridCells)
		{
			if (gridCell != cell && gridCell.selectionState != UICharacterGridCell.SelectionState.Ready
				&& (closestCell == null || System.Math.Abs(gridCell.index - cell.index) < System.Math.Abs(closestCell.index - cell.index)))
			{
				closestCell = gridCell;
			}
		}
		cell.OnDeselect(this);
		if (closestCell != null)
		{
			closestCell.OnSelect(this);
		}
	}
}
