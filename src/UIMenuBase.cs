/*
 * Base for menus; the MenuType tag lets UIManager find each one.
 */
using UnityEngine;

public class UIMenuBase : MonoBehaviour
{
	public enum MenuType
	{
		Lobby,
		Pause
	}

	public MenuType menuType;

	public virtual void Init()
	{
	}
}
