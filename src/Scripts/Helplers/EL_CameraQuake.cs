/*
 * Shakes the object around its starting local position by random x and y offsets each frame,
 * scaled by the magnitude that Quake sets, which is multiplied by AttenuationRate every frame, so
 * a rate of 0.9 turns 1.0 into 0.9, 0.81 and so on.
 */
using UnityEngine;

public class EL_CameraQuake : MonoBehaviour
{
	public float			AttenuationRate;
	private Transform		mTransform;
	private Vector3			mPosition;
	private float			mMagnitude;
	public void Quake( float iMagnitude ) { mMagnitude = iMagnitude; }
	void Awake()
	{
		mTransform = null;
		mPosition = Vector3.zero;
	}
	void Start()
	{
		mTransform = transform;
		mPosition = mTransform.localPosition;
	}
	void Update()
	{
		Vector3 pos = mPosition;
		pos.x += Random.Range( -1.0f, 1.0f ) * mMagnitude;
		pos.y += Random.Range( -1.0f, 1.0f ) * mMagnitude;
		mTransform.localPosition = pos;
		mMagnitude *= AttenuationRate;
	}
}
