using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VFXBeam : MonoBehaviour {

	#region Inspector

	/// <summary>
	/// Shrink time in real seconds.
	/// </summary>
	private float			duration = 0.2f;

	#endregion

	#region Vars Private

	private LineRenderer		lr;

	#endregion

	#region Methods

	// Awake is called when the first time the script gets run
	void Awake()
	{
		lr = gameObject.GetComponent<LineRenderer>();
	}

	// Shoots the beam from startPos to endPos, shrinks it and then recycles the object
	public IEnumerator ShootBeam(Vector3 startPos, Vector3 endPos, Color color)
	{
		float beamWidth = 2;
		lr.positionCount = 2;
		lr.startWidth = beamWidth;
		lr.endWidth = beamWidth;
		lr.SetPosition(0, startPos);
		lr.SetPosition(1, endPos);

		// the start fades out to transparent
		lr.startColor = color - new Color(0,0,0,1);
		lr.endColor = color;

		var timer = 0f;
		while(timer < duration)
		{
			// Unscaled time, so the beam still shrinks and gets recycled while Time.timeScale is
			// zero or slowed.
			timer += Time.unscaledDeltaTime;
			// Mathf.Lerp clamps its fraction, so the width stays between 0.25 and 2 even when the
			// timer overshoots duration.
			beamWidth = Mathf.Lerp(2f, 0.25f, Easing.EaseOut(timer / duration));
			lr.startWidth = beamWidth;
			lr.endWidth = beamWidth;
			yield return null;
		}

		gameObject.Recycle();
	}	
	#endregion
}
