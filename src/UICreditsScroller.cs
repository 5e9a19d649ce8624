/*
 * Scrolls a credits ScrollRect from the top, first on the master player's vertical input, then
 * automatically downward once input has been idle for two seconds. It fades a bottom edge overlay
 * in while content remains below and fades it out at the end.
 */
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class UICreditsScroller : MonoBehaviour
{
	protected ScrollRect scrollRect;

	protected RectTransform scrollRectRT;

	public CanvasGroup softEdgeBottom;

	[SerializeField]
	private float scrollTargetPosition;

	/// <summary>
	/// Content units moved per frame of held input, turned into a normalized step in Update.
	/// </summary>
	private float inputScrollDistance = 40f;

	private float scrollSpeedAuto = 0.05f;

	private float scrollSpeedManual = 5f;

	private float timeSinceLastPlayerInput;

	private bool wasJustEnabled;

	private static float waitBeforeAutoScrolling = 2f;

	protected virtual void Awake()
	{
		scrollRect = GetComponent<ScrollRect>();
		if (scrollRect != null)
		{
			scrollRectRT = scrollRect.GetComponent<RectTransform>();
		}
	}

	private void OnEnable()
	{
		wasJustEnabled = true;
	}

	private void Update()
	{
		// The reset happens on the first Update after enabling rather than in OnEnable. The input
		// time is set one second back, so auto-scroll begins one second later instead of two.
		if (wasJustEnabled)
		{
			scrollRect.verticalNormalizedPosition = 1f;
			scrollTargetPosition = 1f;
			timeSinceLastPlayerInput = Singleton<TimeKeeper>.Instance.CurrentTimeUnscaled - 1f;
			wasJustEnabled = false;
			return;
		}
		float previousPosition = scrollRect.verticalNormalizedPosition;
		Rewired.Player currentMasterPlayer = Singleton<UIManager>.Instance.GetCurrentMasterPlayer();
		if (currentMasterPlayer.GetAxis("UIVertical") < 0f)
		{
			// Normalized position falls toward the bottom. With content 2000 units tall, each
			// frame of held down input lowers the target by 40 / 2000 = 0.02.
			scrollTargetPosition -= inputScrollDistance / scrollRect.content.rect.height;
			timeSinceLastPlayerInput = Singleton<TimeKeeper>.Instance.CurrentTimeUnscaled;
		}
		else if (currentMasterPlayer.GetAxis("UIVertical") > 0f)
		{
			scrollTargetPosition += inputScrollDistance / scrollRect.content.rect.height;
			timeSinceLastPlayerInput = Singleton<TimeKeeper>.Instance.CurrentTimeUnscaled;
		}
		if (Singleton<TimeKeeper>.Instance.TimeSinceUnscaled(timeSinceLastPlayerInput) >= waitBeforeAutoScrolling)
		{
			if (scrollRect.verticalNormalizedPosition > 0.01f)
			{
				scrollRect.verticalNormalizedPosition -= scrollSpeedAuto * Time.unscaledDeltaTime;
				// Keeping the target on the auto-scrolled position lets manual input resume from
				// where the text is rather than jumping back.
				scrollTargetPosition = scrollRect.verticalNormalizedPosition;
			}
			else
			{
				scrollRect.verticalNormalizedPosition = 0f;
			}
		}
		else
		{
			scrollTargetPosition = Mathf.Clamp01(scrollTargetPosition);
			// Each frame moves the view a fraction 5 × deltaTime of the way to the target, which
			// eases the movement out.
			scrollRect.verticalNormalizedPosition = Mathf.Lerp(scrollRect.verticalNormalizedPosition, scrollTargetPosition, scrollSpeedManual * Time.unscaledDeltaTime);
		}
		if (softEdgeBottom == null)
		{
			return;
		}
		if (SoftEdgesShouldBeVisible())
		{
			// Fade-in starts only from fully transparent. Fade-out happens only on the frame the
			// view crosses into the bottom 0.01.
			if (scrollRect.verticalNormalizedPosition > 0.01f && softEdgeBottom.alpha == 0f)
			{
				softEdgeBottom.DOComplete();
				softEdgeBottom.DOFade(1f, 0.3f);
			}
			else if (scrollRect.verticalNormalizedPosition <= 0.01f && previousPosition > 0.01f)
			{
				softEdgeBottom.DOComplete();
				softEdgeBottom.DOFade(0f, 0.2f);
			}
		}
		else
		{
			softEdgeBottom.alpha = 0f;
		}
	}

	/// <summary>
	/// Content no taller than the viewport cannot scroll, so the overlay stays hidden.
	/// </summary>
	private bool SoftEdgesShouldBeVisible()
	{
		return scrollRect.content.rect.height > scrollRect.viewport.rect.height;
	}
}
