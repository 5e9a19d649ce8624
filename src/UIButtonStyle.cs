/*
 * Tracks selection through the event system's select and deselect callbacks and recolours the
 * button's image and text from ColorManager on each change. On submit it replays a short scale
 * bounce.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Colours a button by its selection and bounces it on submit.
/// </summary>
public class UIButtonStyle : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler
{
	public Selectable selectable;

	public Text text;

	public bool isSelected;

	public Tween onSubmitTween;

	public virtual void Awake()
	{
		selectable = GetComponent<Selectable>();
		// Scales up to 1.1 over 0.05 s, then back to 1 over 0.1 s.
		onSubmitTween = DOTween.Sequence().Append(transform.DOScale(1.1f, 0.05f)).Append(transform.DOScale(1f, 0.1f));
		onSubmitTween.Goto(0f);
		UpdateButtonColors();
	}

	public virtual void UpdateButtonColors()
	{
		Color selectedColor = Singleton<ColorManager>.Instance.buttonNormalSelectedColor;
		if (selectable != null)
		{
			// When selected, the image takes the selection colour and the text turns white; when
			// not selected, the image is white and the text takes the selection colour.
			selectable.image.color = isSelected ? selectedColor : Color.white;
		}
		if (text != null)
		{
			text.color = isSelected ? Color.white : selectedColor;
		}
	}

	public virtual void Bounce()
	{
		// Tweens running on the transform are completed before the bounce plays again.
		base.transform.DOComplete();
		onSubmitTween.Goto(0f, complete: true);
	}

	public void OnSelect(BaseEventData eventData)
	{
		isSelected = true;
		UpdateButtonColors();
	}

	public void OnDeselect(BaseEventData eventData)
	{
		isSelected = false;
		UpdateButtonColors();
	}

	public void OnSubmit(BaseEventData eventData)
	{
		Bounce();
	}
}
