/*
 * Holds the UICircleWipe at progress 0.95 each frame. It focuses on an active target's screen
 * position or, without a target, on targetPos. An inactive target leaves the wipe unchanged.
 */
using UnityEngine;

public class UICircleWipeTester : MonoBehaviour
{
	private UICircleWipe wipe;

	public Transform target;

	public Vector2 targetPos;

	private void Start()
	{
		wipe = GetComponent<UICircleWipe>();
	}

	private void Update()
	{
		if (target != null)
		{
			if (target.gameObject.activeSelf)
			{
				Vector2 screenPosition = Singleton<Camera3D>.Instance.gameCamera.WorldToScreenPoint(target.position + wipe.wipeFocusOffset);
				wipe.SetFocusPosition(screenPosition);
				wipe.SetProgress(0.95f);
			}
		}
		else
		{
			wipe.SetFocusPosition(targetPos);
			wipe.SetProgress(0.95f);
		}
	}
}
