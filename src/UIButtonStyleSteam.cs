/*
 * Tints the logo to match the text after each colour update.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonStyleSteam : UIButtonStyle
{
	public Image logo;

	public override void UpdateButtonColors()
	{
		base.UpdateButtonColors();
		logo.color = text.color;
	}
}
