using UnityEngine;

/// <summary>
/// A screen wipe with a round hole: the hole follows the focus and shrinks as progress nears 1.
/// </summary>
public class UICircleWipe : MonoBehaviour
{
	public Vector3 wipeFocusOffset;

	public RectTransform hole;

	public void SetFocusPosition(Vector2 position)
	{
		hole.anchoredPosition = position;
	}

	public void SetProgress(float progress)
	{
		hole.localScale = Vector3.one * (1f - progress);
	}
}
