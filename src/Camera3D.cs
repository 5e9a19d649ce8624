/*
 * Saves the camera's field of view in Awake, so gameCamera must be set by then, and uses DOTween
 * to move it toward a target or back to that saved value.
 */
using DG.Tweening;
using UnityEngine;

public class Camera3D : Singleton<Camera3D>
{
    public Camera gameCamera;
    private float defaultFOV;

    void Awake()
    {
        defaultFOV = gameCamera.fieldOfView;
    }

    public void LerpFOVTo(float fov, float duration)
    {
        gameCamera.DOFieldOfView(fov, duration);
    }

    public void ResetFOV(float duration)
    {
        LerpFOVTo(defaultFOV, duration);
    }
}
