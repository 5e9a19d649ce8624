using UnityEngine;
using DG.Tweening;

public class UIMenuPause : UIMenuBase {

    private CanvasGroup canvasGroup;

    /// <summary>
    /// Caches the CanvasGroup that Init fades, so Init depends on Awake having run first.
    /// </summary>
    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }
    public override void Init() {
        // Alpha is reset to zero each time so the 0.15-second fade always starts from invisible.
        canvasGroup.alpha = 0f;
        canvasGroup.DOFade(1, 0.15f);
        Singleton<UIManager>.Instance.ZoomFrom(1.111f, 0.15f);
        Singleton<Camera3D>.Instance.LerpFOVTo(17.5f, 0.15f);
        base.Init();
    }

    public void UIResponse_Continue() {
        Singleton<UIManager>.Instance.PopMenu();
        Singleton<UIManager>.Instance.Unpause();
        // Undoes the field-of-view change from Init over the same 0.15 seconds.
        Singleton<Camera3D>.Instance.ResetFOV(0.15f);
    }
    
    public void UIResponse_Quit() {
        Singleton<UIManager>.Instance.QuitMatch();
    }

}
