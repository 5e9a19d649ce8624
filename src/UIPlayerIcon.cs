/*
 * Player icon on a UI Image: it stores the player's id and type, and sets its colour, visibility
 * and anchored position.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerIcon : MonoBehaviour
{
	public int playerID;

	public PlayerType playerType;

	public bool isActive;

	public void SetPlayer(int playerID, PlayerType playerType)
	{
		this.playerID = playerID;
		this.playerType = playerType;
	}

	public void SetColor(Color color)
	{
		GetComponent<Image>().color = color;
	}

	public void SetActive(bool isActive)
	{
		this.isActive = isActive;
		base.gameObject.SetActive(isActive);
	}

	public void SetAnchoredPosition(Vector2 position)
	{
		GetComponent<RectTransform>().anchoredPosition = position;
	}

	public void StartBouncing()
	{
		// Kills any running tween first so only one drives the scale; the pulse then grows to 1.2
		// over 0.3 s and back, endlessly.
		base.transform.DOKill();
		base.transform.DOScale(1.2f, 0.3f).SetLoops(-1, LoopType.Yoyo);
	}

	public void StopBouncing()
	{
		base.transform.DOKill();
		base.transform.localScale = Vector3.one;
	}
}
