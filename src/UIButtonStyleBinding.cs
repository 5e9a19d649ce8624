/*
 * Recolours a button by the state of a UIButtonBinding on the same object, after the base style
 * sets its colours. A selected Listening button gets the dark selected colour on its image, and an
 * unselected Missing button gets a clear image with the normal selected colour on its text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIButtonStyleBinding : UIButtonStyle
{
	private UIButtonBinding buttonBinding;

	public override void Awake()
	{
		base.Awake();
		buttonBinding = GetComponent<UIButtonBinding>();
	}

	public override void UpdateButtonColors()
	{
		base.UpdateButtonColors();
		if (selectable == null)
		{
			return;
		}
		// Edit-mode previews keep the base colours, and the binding overrides apply only while
		// playing.
		if (!Application.isPlaying)
		{
			return;
		}
		if (buttonBinding != null)
		{
			if (isSelected && buttonBinding.bindingState == UIButtonBinding.BindingState.Listening)
			{
				selectable.image.color = Singleton<ColorManager>.Instance.buttonDarkSelectedTextColor;
			}
			if (!isSelected && buttonBinding.bindingState == UIButtonBinding.BindingState.Missing)
			{
				if (text != null)
				{
					text.color = Singleton<ColorManager>.Instance.buttonNormalSelectedColor;
				}
				selectable.image.color = new Color(1f, 1f, 1f, 0f);
			}
		}
	}

	public override void Bounce()
	{
		// Finishes running transform tweens before onSubmitTween is moved to 0. The vibration runs
		// only when the button has an image.
		transform.DOComplete();
		onSubmitTween.Goto(0f, complete: true);
		if (selectable.image != null)
		{
			Singleton<UIManager>.Instance.VibrateMasterPlayer(1, 1f, 0.03f);
		}
	}
}
