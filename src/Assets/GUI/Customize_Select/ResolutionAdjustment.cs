/*
 * Rescales from the scale saved in Awake: a factor below 1 multiplies y (0.5 halves it), otherwise
 * x is divided by it (2 halves x).
 */
using UnityEngine;

public class ResolutionAdjustment : MonoBehaviour {
	Vector3 mDefaultScale;
	void OnResolutionAdjustment( float iScaleWidth ) {
		Vector3 _scale = mDefaultScale;
		if( iScaleWidth < 1.0f ) {
			_scale.y *= iScaleWidth;
		}
		else {
			_scale.x *= ( 1.0f / iScaleWidth );
		}
		transform.localScale = _scale;
	}
	void Awake() {
		mDefaultScale = transform.localScale;
	}
}
