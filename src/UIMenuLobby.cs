/// <summary>
/// On Start, gives each grid cell the character at its index, so characters needs at least
/// gridCells.Length entries; ResetAllPlayers deselects every lobby player from every cell.
/// </summary>
public class UIMenuLobby : UIMenuBase
{
	public UICharacterGridPlayerIcon characterGridPlayerIconPrefab;

	public UICharacterGridCell[] gridCells;

	public Character[] characters;

	private void Start()
	{
		for (int i = 0; i < gridCells.Length; i++)
		{
			gridCells[i].SetupCharacter(characters[i]);
		}
	}

	public void ResetAllPlayers()
	{
		foreach (UICharacterGridCell gridCell in gridCells)
		{
			foreach (UILobbyPlayer lobbyPlayer in gridCell.lobbyPlayersCurrentlySelecting.ToArray())
			{
				gridCell.OnDeselect(lobbyPlayer);
			}
		}
	}
}
