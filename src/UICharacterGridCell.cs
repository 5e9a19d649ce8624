/*
 * Drives one cell of the lobby character grid. SetupCharacter derives the cell's colours, builds
 * six player icons and applies the lock state. OnSelect, OnReady and OnDeselect then track which
 * lobby players are on the cell, showing their icons and scaling the outline. Fill and Empty
 * instead show a player's chosen character on a team background, or clear it and hide the
 * background. The selection methods index playerIconPool by player ID, so SetupCharacter must run
 * before them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UICharacterGridCell : MonoBehaviour
{
	public enum LockState
	{
		Unlocked,
		Locked
	}

	public enum SelectionState
	{
		Hidden,
		Deselected,
		Selected,
		Ready
	}

	public int index;

	public Character character;

	public Color borderColor;

	public Color backgroundColorCharacter;

	public LockState lockState;

	public Image background;

	public Image outline;

	public Image sprite;

	public GameObject padlock;

	/// <summary>
	/// Alpha 0.2 fades locked character sprites.
	/// </summary>
	private Color lockedColor = new Color(1f, 1f, 1f, 0.2f);

	public static Color backgroundColorNeutral = new Color(0.85f, 0.85f, 0.85f, 1f);

	/// <summary>
	/// Outline scale while a player is on the cell. OnReady briefly overshoots it by a further
	/// factor of 1.15.
	/// </summary>
	public static float Selected_Scale = 1.15f;

	/// <summary>
	/// Outline scale a filled cell grows from and an emptied cell shrinks to.
	/// </summary>
	public static float Hidden_Scale = 0.5f;

	public SelectionState selectionState = SelectionState.Deselected;

	/// <summary>
	/// Players whose cursor is on this cell. Once the list is empty, the cell returns to
	/// Deselected.
	/// </summary>
	public List<UILobbyPlayer> lobbyPlayersCurrentlySelecting = new List<UILobbyPlayer>(6);

	/// <summary>
	/// Holds one icon per player ID from 0 to 5, built once in SetupCharacter.
	/// </summary>
	public Dictionary<int, UICharacterGridPlayerIcon> playerIconPool = new Dictionary<int, UICharacterGridPlayerIcon>(6);

	/// <summary>
	/// Order here sets each icon's slot through UpdateAllPlayerIconPositions.
	/// </summary>
	public List<UICharacterGridPlayerIcon> activePlayerIcons = new List<UICharacterGridPlayerIcon>(6);

	private Sequence selectedTween;

	public void SetupCharacter(Character character)
	{
		this.character = character;
		sprite.enabled = true;
		sprite.sprite = character.lobbySpriteIdle;
		// Border and background colours come from the character colour in HSB. A saturated red (s
		// 1, b 1) gets a border capped at brightness 0.88 and a background at s 0.25, b 0.97,
		// which is pale pink. A grey with s 0 and b 0.5 keeps b 0.5 for its border, under the 0.7
		// cap, and gets a near-white background.
		HSBColor hsbColor = HSBColor.FromColor(character.Color);
		if (hsbColor.s > 0.25f)
		{
			hsbColor.b = Mathf.Min(hsbColor.b, 0.88f);
		}
		else
		{
			hsbColor.b = Mathf.Min(hsbColor.b, 0.7f);
		}
		borderColor = HSBColor.ToColor(hsbColor);
		hsbColor.b = 0.97f;
		hsbColor.s = Mathf.Min(hsbColor.s, 0.25f);
		backgroundColorCharacter = HSBColor.ToColor(hsbColor);
		outline.color = borderColor;
		outline.enabled = false;
		background.color = backgroundColorNeutral;
		// Icons are built only when the lobby menu exists. Calling this twice adds duplicate keys
		// to playerIconPool, and Dictionary.Add throws on those.
		if (Singleton<UIManager>.Instance.GetMenu(UIMenuBase.MenuType.Lobby) is UIMenuLobby lobbyMenu)
		{
			for (int i = 0; i < 6; i++)
			{
				UICharacterGridPlayerIcon playerIcon = Object.Instantiate(lobbyMenu.characterGridPlayerIconPrefab, outline.GetComponent<RectTransform>(), worldPositionStays: false);
				playerIcon.SetPlayer(i, PlayerType.Human);
				playerIconPool.Add(playerIcon.playerID, playerIcon);
				playerIcon.SetColor(borderColor);
				playerIcon.SetActive(isActive: false);
			}
		}
		// An unlocked state set beforehand is overridden if the game reports the character locked.
		// A Locked state is never cleared here.
		if (!Singleton<GameManager>.Instance.IsCharacterUnlocked(character.characterType))
		{
			lockState = LockState.Locked;
		}
		if (lockState == LockState.Locked)
		{
			sprite.color = lockedColor;
			padlock.SetActive(value: true);
		}
		else
		{
			sprite.color = Color.white;
			padlock.SetActive(value: false);
		}
	}

	/// <summary>
	/// Shows the character a player chose, on that player's team background. With a null player or
	/// character it blanks the sprite and restores the neutral background.
	/// </summary>
	private void SetTeamCharacter(UILobbyPlayer lobbyPlayer)
	{
		if (lobbyPlayer == null)
		{
			character = null;
		}
		else
		{
			character = lobbyPlayer.character;
		}
		if (character == null)
		{
			outline.color = borderColor;
			outline.enabled = false;
			background.color = backgroundColorNeutral;
			sprite.enabled = false;
			return;
		}
		sprite.enabled = true;
		sprite.sprite = character.lobbySpriteIdle;
		sprite.color = Color.white;
		HSBColor hsbColor = HSBColor.FromColor(Singleton<ColorManager>.Instance.teamColors[lobbyPlayer.team]);
		hsbColor.b = 0.97f;
		hsbColor.s = Mathf.Min(hsbColor.s, 0.33f);
		outline.enabled = false;
		background.color = Singleton<ColorManager>.Instance.GetTeamBackgroundColor(lobbyPlayer.team);
	}

	/// <summary>
	/// Locked cells still record the selection and show the icon; they only skip the outline scale
	/// animation.
	/// </summary>
	public void OnSelect(UILobbyPlayer lobbyPlayer)
	{
		if (lockState == LockState.Unlocked)
		{
			if (lobbyPlayersCurrentlySelecting.Count == 0)
			{
				outline.transform.DOScale(Selected_Scale, 0.1f).SetEase(Ease.OutBack);
			}
			else
			{
				// When others are already here, the outline dips to scale 1 and pops back, so the
				// new arrival is visible.
				DOTween.Sequence().Append(outline.transform.DOScale(1f, 0.05f).SetEase(Ease.OutQuad)).Append(outline.transform.DOScale(Selected_Scale, 0.1f).SetEase(Ease.OutBack));
			}
		}
		selectionState = SelectionState.Selected;
		if (lobbyPlayer != null)
		{
			if (!lobbyPlayersCurrentlySelecting.Contains(lobbyPlayer))
			{
				lobbyPlayersCurrentlySelecting.Add(lobbyPlayer);
			}
			// The indexer throws if the player ID has no pooled icon, for example before
			// SetupCharacter has run.
			UICharacterGridPlayerIcon playerIcon = playerIconPool[lobbyPlayer.playerID];
			if (playerIcon != null)
			{
				playerIcon.SetActive(isActive: true);
				// Positions are recomputed only when the icon joins the active list, so a repeated
				// select does not reshuffle the slots.
				if (!activePlayerIcons.Contains(playerIcon))
				{
					activePlayerIcons.Add(playerIcon);
					UpdateAllPlayerIconPositions();
				}
				playerIcon.SetPlayer(lobbyPlayer.playerID, lobbyPlayer.playerType);
				playerIcon.StartBouncing();
			}
			if (lobbyPlayersCurrentlySelecting.Count > 0)
			{
				outline.enabled = true;
			}
			background.color = backgroundColorNeutral;
			sprite.sprite = character.lobbySpriteIdle;
		}
	}

	/// <summary>
	/// Marks the cell as taken by lobbyPlayer. The cell pulses its outline and switches to the
	/// happy sprite on the character background, and every other player on the cell is asked to
	/// move to the closest available cell.
	/// </summary>
	public void OnReady(UILobbyPlayer lobbyPlayer)
	{
		gameObject.SetActive(value: true);
		selectionState = SelectionState.Ready;
		DOTween.Sequence().Append(outline.transform.DOScale(Selected_Scale * 1.15f, 0.1f).SetEase(Ease.InQuad)).Append(outline.transform.DOScale(Selected_Scale, 0.1f).SetEase(Ease.OutQuad));
		if (lobbyPlayer != null)
		{
			if (!lobbyPlayersCurrentlySelecting.Contains(lobbyPlayer))
			{
				lobbyPlayersCurrentlySelecting.Add(lobbyPlayer);
			}
			// The loop runs over a copy. Changes to lobbyPlayersCurrentlySelecting made during
			// SelectClosestAvailableGridCell then cannot disturb it.
			UILobbyPlayer[] selectingPlayers = new UILobbyPlayer[lobbyPlayersCurrentlySelecting.Count];
			for (int i = 0; i < selectingPlayers.Length; i++)
			{
				selectingPlayers[i] = lobbyPlayersCurrentlySelecting[i];
			}
			for (int j = 0; j < selectingPlayers.Length; j++)
			{
				if (selectingPlayers[j] != lobbyPlayer)
				{
					selectingPlayers[j].SelectClosestAvailableGridCell(this);
				}
			}
			UpdateAllPlayerIconPositions();
			outline.enabled = false;
			background.color = backgroundColorCharacter;
			sprite.sprite = character.lobbySpriteHappy;
			sprite.color = new Color(1f, 1f, 1f, 0.75f);
			playerIconPool[lobbyPlayer.playerID].StopBouncing();
		}
	}

	/// <summary>
	/// Removes the player and their icon and closes up the remaining icon slots. The outline
	/// shrinks and hides only once nobody is left on the cell.
	/// </summary>
	public void OnDeselect(UILobbyPlayer lobbyPlayer)
	{
		if (lobbyPlayer != null)
		{
			if (lobbyPlayersCurrentlySelecting.Contains(lobbyPlayer))
			{
				lobbyPlayersCurrentlySelecting.Remove(lobbyPlayer);
			}
			UICharacterGridPlayerIcon playerIcon = playerIconPool[lobbyPlayer.playerID];
			if (playerIcon != null)
			{
				playerIcon.SetActive(isActive: false);
				if (activePlayerIcons.Contains(playerIcon))
				{
					activePlayerIcons.Remove(playerIcon);
					UpdateAllPlayerIconPositions();
				}
			}
			if (lobbyPlayersCurrentlySelecting.Count == 0)
			{
				selectionState = SelectionState.Deselected;
				outline.transform.DOScale(1f, 0.15f);
				outline.enabled = false;
			}
			background.color = backgroundColorNeutral;
			sprite.sprite = character.lobbySpriteIdle;
			// Restores the faded sprite for locked cells, which OnReady had set to 0.75 alpha.
			if (lockState == LockState.Locked)
			{
				sprite.color = lockedColor;
			}
			else
			{
				sprite.color = Color.white;
			}
		}
	}

	public void Fill(UILobbyPlayer lobbyPlayer, bool tween = true)
	{
		if (lobbyPlayer != null)
		{
			SetTeamCharacter(lobbyPlayer);
			background.enabled = true;
			// Kills any running outline tween first, so an unfinished Empty animation cannot
			// finish later and hide the background.
			outline.transform.DOKill();
			if (tween)
			{
				outline.transform.localScale = Hidden_Scale * Vector3.one;
				outline.transform.DOScale(Vector3.one, 0.125f).SetEase(Ease.OutQuad);
			}
			else
			{
				outline.transform.localScale = Vector3.one;
			}
		}
	}

	public void Empty(bool tween = true)
	{
		SetTeamCharacter(null);
		outline.transform.DOKill();
		if (tween)
		{
			outline.transform.localScale = Vector3.one;
			// The background is hidden only when the shrink completes. A Fill before then kills
			// this tween, so the callback never fires.
			outline.transform.DOScale(Hidden_Scale, 0.05f).SetEase(Ease.InQuad).OnComplete(HideCell);
		}
		else
		{
			HideCell();
		}
	}

	private void HideCell()
	{
		background.enabled = false;
	}

	public void JiggleInDirection(MoveDirection direction)
	{
		Vector2 offset = Vector2.zero;
		switch (direction)
		{
		case MoveDirection.Left:
			offset = new Vector2(-1f, 0f);
			break;
		case MoveDirection.Right:
			offset = new Vector2(1f, 0f);
			break;
		case MoveDirection.Up:
			offset = new Vector2(0f, 1f);
			break;
		case MoveDirection.Down:
			offset = new Vector2(0f, -1f);
			break;
		}
		// Nudges the outline 8 units toward the direction, then returns it to centre;
		// MoveDirection.None gives a zero offset and no visible movement.
		DOTween.Sequence().Append(outline.transform.DOLocalMove(offset * 8f, 0.05f)).Append(outline.transform.DOLocalMove(Vector3.zero, 0.1f));
	}

	/// <summary>
	/// Inactive icons still hold a slot index, so the active ones keep their positions.
	/// </summary>
	private void UpdateAllPlayerIconPositions()
	{
		for (int i = 0; i < activePlayerIcons.Count; i++)
		{
			if (activePlayerIcons[i].isActive)
			{
				activePlayerIcons[i].SetPositionByIndex(this, i);
			}
		}
	}
}
