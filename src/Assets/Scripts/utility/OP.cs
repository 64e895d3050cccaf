/*
 * Plays a scripted intro scene and then hands control to the game screen. FixedUpdate steps
 * through modes 0 to 4, and cnt counts fixed steps inside each mode. A mode moves on after 90
 * steps, or in mode 4 once a white overlay's alpha passes 10. Each step shows or hides scene
 * objects, starts animations and sounds, and moves the camera. finishOP ends the scene either at
 * the end of mode 4 or, when this is not the very first boot, as soon as a touch ends. It brings
 * back the UI camera, the ads and the background, then destroys this object.
 */
using UnityEngine;

public class OP : MonoBehaviour {
	private int mode;
	private int cnt;
	public Camera mCamera;
	
	public GameObject mMessage;
	public GameObject mGear;
	public GameObject mBody;
	public AudioSource[] mAudioSource;
	
	public GameObject mBG;
	public GameObject mBlack;
	public GameObject mSpecialBG;
	
	public PlayerManager mPlayer;
	private float alpha;
	public GameObject mEffect;
	public GameObject mZangeki;
	
	public Camera UICamera;
	
	private bool skip = false;
	
	/// <summary>
	/// Skipping is allowed only after the first boot, so a new player always sees the whole scene.
	/// Ads and the UI camera stay off until finishOP turns them back on.
	/// </summary>
	private void Awake() {
		if(!GameData.isVeryFirstBoot()) {
			skip = true;
		}
		Native.enableDisableAds(false);
		UICamera.gameObject.SetActiveRecursively(false);
		mode = 0;
		cnt = 0;
		alpha = 0.0f;
		mBG.SetActiveRecursively(false);
		mPlayer.gameObject.SetActiveRecursively(false);
		mGear.SetActiveRecursively(false);
		mBody.SetActiveRecursively(false);
		mBlack.SetActiveRecursively(false);
		mMessage.SetActiveRecursively(false);
		if(mEffect.active) {
			mEffect.SetActiveRecursively(false);			
		}
		mZangeki.SetActiveRecursively(false);		
	}
		
	/// <summary>
	/// Repeats the reset part of Awake so the scene can start again from mode 0. It does not change
	/// skip, the ads or the UI camera.
	/// </summary>
	public void init() {
		mode = 0;
		cnt = 0;
		alpha = 0.0f;
		mBG.SetActiveRecursively(false);
		mPlayer.gameObject.SetActiveRecursively(false);
		mGear.SetActiveRecursively(false);
		mBody.SetActiveRecursively(false);
		mBlack.SetActiveRecursively(false);
		mMessage.SetActiveRecursively(false);
		if(mEffect.active) {
			mEffect.SetActiveRecursively(false);
		}	
		mZangeki.SetActiveRecursively(false);
	}
	
	
	private void FixedUpdate () {		
		EL_InputManager.Touch touch;
		// A touch that ends while skipping is allowed cuts the scene short in any mode. The return
		// stops the mode logic from running again after the object has been marked for
		// destruction.
		if(skip && EL_InputManager.GetTouch(out touch) && touch.phase == TouchPhase.Ended) {
			finishOP();	
			return;
		}
		
		switch (mode) {
		case 0:
			mBlack.SetActiveRecursively(true);
			mMessage.SetActiveRecursively(true);
			mMessage.animation.Play();
			SoundPool.PlayBGM("CLEAR");
			mode++;
			cnt = 0;
			break;
			
		case 1:
			cnt++;
			// cnt is raised before the check, so the message stays on for 90 fixed steps: the
			// check is true first when cnt reaches 90.
			if(cnt > 89) {
				mBlack.SetActiveRecursively(false);
				mMessage.SetActiveRecursively(false);
				mode++;
				cnt = 0;
				
				mGear.SetActiveRecursively(true);
				mGear.animation.Play();
				mAudioSource[0].Play();
			}
			break;
			
		case 2:
			cnt++;
			mCamera.transform.position += Vector3.forward * -0.1f;
			if(cnt > 89) {
				mBlack.SetActiveRecursively(false);
				mGear.SetActiveRecursively(false);
				mBody.SetActiveRecursively(true);
				mBG.SetActiveRecursively(true);
				mBody.animation.Play();
				mAudioSource[1].Play();
				
				mCamera.transform.position = new Vector3(0.0f, 2.0f, -4.0f);
				mCamera.transform.rotation = Quaternion.Euler(new Vector3(340.0f, 0.0f, 0.0f));
				mode++;
				cnt = 0;
			}
			break;
			
		case 3:
			cnt++;
			
			// At step 52 the special background is placed 5 units in front of the camera at the
			// centre of the screen and turned to face the same way as the camera.
			if(cnt == 52) {
				mSpecialBG.SetActiveRecursively(true);
				Vector3 w = mCamera.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, 5.0f));
				mSpecialBG.transform.position = w;
				mSpecialBG.transform.rotation = mCamera.transform.rotation;
				mSpecialBG.animation.Play();
			}
			
			
			if(cnt > 89) {
				mode++;
				cnt = 0;
				mSpecialBG.SetActiveRecursively(false);
				mBody.SetActiveRecursively(false);
				mPlayer.gameObject.SetActiveRecursively(true);
				mPlayer.EffectInvi.SetActiveRecursively(false);
				mPlayer.mGuard.SetActiveRecursively(false);
				// The player model is built from entry 0 of each part list, so every list must
				// have at least one entry.
				mPlayer.GenerateWeapon(EL_Singleton<WeaponDataList>.GetInstance().dataArray[0]);
				mPlayer.GenerateHead(EL_Singleton<HeadPartsDataList>.GetInstance().dataArray[0]);
				mPlayer.GenerateArm(EL_Singleton<ArmPartsDataList>.GetInstance().dataArray[0]);
				mPlayer.GenerateBody(EL_Singleton<BodyPartsDataList>.GetInstance().dataArray[0]);
				mPlayer.GenerateLeg(EL_Singleton<LegPartsDataList>.GetInstance().dataArray[0]);
				mPlayer.transform.position = new Vector3(0.0f, 0.0f, 1.0f);
				// This rotation is multiplied onto the current one. finishOP sets it back to
				// identity before the game uses the player.
				mPlayer.transform.rotation *= Quaternion.AngleAxis(90, Vector3.up);
				mPlayer.mModel.transform.Find("sword(Clone)").animation["Special"].speed = 1.2f;
				mPlayer.mModel.transform.Find("sword(Clone)").animation.Play("Special");
				mCamera.transform.position = new Vector3(0.0f, 2.0f, -3.5f);
				mCamera.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				
				mEffect.SetActiveRecursively(true);
				mEffect.transform.parent = mPlayer.transform;
				mEffect.transform.localPosition = new Vector3(2.0f, 2.0f, 0.0f);
				mEffect.animation["EffectOnce"].speed = 0.5f;
				mEffect.animation.Play();
				
				EL_Singleton<GameSystem>.GetInstance ().PlaySe (7);
			}			
			break;
			
		case 4:
			cnt++;
			
			// At step 30 the white overlay starts fully clear. After that its alpha grows by 0.1
			// each step, so it reaches 1 after about 10 steps and passes 10 after about 100 steps,
			// around cnt 131.
			if(cnt == 30) {
				mZangeki.SetActiveRecursively(true);
				mBlack.SetActiveRecursively(true);
				alpha = 0.0f;
				mBlack.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
				mBlack.transform.position = new Vector3(0.0f, 0.0f, -2.5f);
				
				mAudioSource[2].Play();
				
			} else if(cnt > 30) {
				alpha += 0.1f;
				mBlack.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			}
			
			if(alpha > 10.0f) {
				finishOP();
				Destroy(this);
			}
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Hands the scene over to the game: it shows the UI camera and background, re-enables ads,
	/// hides the special background and destroys this host object.
	/// </summary>
	private void finishOP() {
		mPlayer.transform.rotation = Quaternion.identity;
		UICamera.gameObject.SetActiveRecursively(true);
		
		System.GC.Collect();
		
		Native.enableDisableAds(true);
		mBG.SetActiveRecursively(true);
		mSpecialBG.SetActiveRecursively(false);
		
		Destroy(gameObject);
		
		System.GC.Collect();
	}
}
