/*
 * Keeps the scene's menus in a stack. A push finds the first menu of the given type, activates it,
 * calls Init and adds it on top, and a pop hides and drops the top one. Pause zeroes the time
 * scale and pushes the pause menu, while Unpause only restores the scale. Quitting a match hides
 * all menus, empties the stack, unpauses, clears particles and pushes the lobby.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using UnityEngine;

public class UIManager : Singleton<UIManager>
{
	public UIMenuBase[] menus;

	public int masterPlayerID;

	// The Rewired players the UI takes input from.
	public List<Player> eventSystemPlayers = new List<Player>();

	private List<UIMenuBase> menuStack = new List<UIMenuBase>();

	public UIMenuBase GetMenu(UIMenuBase.MenuType menuType)
	{
		return Array.Find(menus, menu => menu.menuType == menuType);
	}

	public Player GetCurrentMasterPlayer()
	{
		return ReInput.players.GetPlayer(masterPlayerID);
	}

	public void VibrateMasterPlayer(int motorIndex, float motorLevel, float duration)
	{
		if (Singleton<SettingsManager>.Instance.GameOptions.vibrationEnabled)
		{
			GetCurrentMasterPlayer().SetVibration(motorIndex, motorLevel, duration);
		}
	}

	public void AssignAllPlayersToEventSystem()
	{
		eventSystemPlayers = new List<Player>(ReInput.players.Players);
	}

	public void ZoomFrom(float scale, float duration)
	{
		base.transform.localScale = Vector3.one * scale;
		base.transform.DOScale(1f, duration);
	}

	public void PushMenu(UIMenuBase.MenuType menuType)
	{
		UIMenuBase menu = GetMenu(menuType);
		menu.gameObject.SetActive(true);
		menu.Init();
		menuStack.Add(menu);
	}

	public void PopMenu()
	{
		// This needs a pushed menu first; on an empty stack the index is -1 and the list throws.
		UIMenuBase menu = menuStack[menuStack.Count - 1];
		menuStack.RemoveAt(menuStack.Count - 1);
		menu.gameObject.SetActive(false);
	}

	public void Pause()
	{
		Time.timeScale = 0f;
		PushMenu(UIMenuBase.MenuType.Pause);
	}

	public void Unpause()
	{
		Time.timeScale = 1f;
	}

	public void QuitMatch()
	{
		foreach (UIMenuBase menu in menus)
		{
			menu.gameObject.SetActive(false);
		}
		menuStack.Clear();
		Unpause();
		Singleton<ParticleManager>.Instance.CleanUpParticles();
		PushMenu(UIMenuBase.MenuType.Lobby);
	}
}
