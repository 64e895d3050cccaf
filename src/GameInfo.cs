/*
 * Drives the battle HUD: each DoUpdate call reads both players' HP, EX and guard values from the
 * GameSystem singleton, turns them into gauge scales, dial rotations and a timer text, and shows
 * or hides the full-EX markers and effects. Start caches the singleton and hides the first effect
 * and the pause tutorial. Once the stage position passes 3, the tutorial is shown until RemoveTuto
 * stores its flag in PlayerPrefs. UpdateButton casts the current touch from the UI camera and
 * reports whether it hits the guard button.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour {
	public UIButton P1_Gauge, P2_Gauge;
	public UIButton P1_EX, P2_EX;
	public GameObject P1EX_OK, P2EX_OK;
	public SpriteText GameTime, Message;  
	public UIButton mGuardButton, mBSButton;
	public Camera 	mUICamera;
	
	public UIButton P1_Guard, P2_Guard;
	
	private int mesId;
	private int messageCnt;
	
	private GameSystem gs;
	
	public UIButton P1_Face;
	public UIButton P2_Face;
	
	public GameObject mEffect1;
	public GameObject mEffect2;
	
	bool tuto = true;
	public UIButton mTuto;
	
	public SpriteText mTutoText;
	
	public SpriteText guardLeftText;
	public SpriteText guardRightText;
	
	// Use this for initialization
	void Start () {
		gs = EL_Singleton< GameSystem >.GetInstance ();
		
		mEffect1.SetActiveRecursively (false);
		
		mTutoText.Text = GameString.GetString("TutoPause");
		mTuto.gameObject.SetActiveRecursively(false);
	}
	
	public void init(){
		Localize();
	}
	
	public void Localize (){
		guardLeftText.Text = GameString.GetString("Guard");
		guardRightText.Text = GameString.GetString("Guard");
	}
	
	int time_bk;
	float life1_bk;
	float life2_bk;
	public void  DoUpdate (){
		
		gs = EL_Singleton< GameSystem >.GetInstance ();
		
		//体力ゲージ・HPゲージ
		float HP_Gauge;
		HP_Gauge = gs.mPlayer1.GetHp();
		float MaxHp_Gauge;
		MaxHp_Gauge = gs.mPlayer1.GetMaxHp();
		// The gauge is scaled by the fraction of HP lost, so 30 of 120 HP gives an x scale of
		// 0.75.
		float HP1_GaugeScale = 1.0f - (HP_Gauge / MaxHp_Gauge);
		P1_Gauge.transform.localScale = new Vector3(HP1_GaugeScale, 1.0f, 1.0f);
			
		HP_Gauge = gs.mPlayer2.GetHp();
		MaxHp_Gauge = gs.mPlayer2.GetMaxHp();
		float HP2_GaugeScale = 1.0f - (HP_Gauge / MaxHp_Gauge);
		P2_Gauge.transform.localScale = new Vector3(HP2_GaugeScale, 1.0f, 1.0f);
		
		//EXゲージ
		float EX_Gauge;
		EX_Gauge = gs.mPlayer1.GetEx();
		float EX1_value = EX_Gauge / 100.0f;
		// EX 0 to 100 maps to 0 to 64.5 degrees around z, so EX 50 gives 32.25 degrees.
		float EX1_Scale = 64.5f * EX1_value;
		P1_EX.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, EX1_Scale));
		if(EX1_value >= 1.0f){
			// Checking the current state first means the effect starts only when the gauge first
			// fills, not again on every frame.
			if( P1EX_OK.active == false ){
				P1EX_OK.SetActiveRecursively(true);
			}
			if( mEffect1.active == false ){
				mEffect1.SetActiveRecursively(true);
				mEffect1.animation["EffectLoop"].speed = 0.5f;
				mEffect1.animation.Play();
			}	
		}else{
			if( P1EX_OK.active == true ){
				P1EX_OK.SetActiveRecursively(false);
			}
			if( mEffect1.active == true ){
				mEffect1.SetActiveRecursively(false);	
			}
		}
		
		EX_Gauge = gs.mPlayer2.GetEx();
		float EX2_value = EX_Gauge / 100.0f;
		// The negative angle makes player 2's dial turn the other way.
		float EX2_Scale = -64.5f * EX2_value;
		P2_EX.transform.localRotation = Quaternion.identity;
		P2_EX.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, EX2_Scale));
		if(EX2_value >= 1.0f){
			if( P2EX_OK.active == false ){
				P2EX_OK.SetActiveRecursively(true);
			}
			if( mEffect2.active == false ){
				mEffect2.SetActiveRecursively(true);
				mEffect2.animation["EffectLoop"].speed = 0.5f;
				mEffect2.animation.Play();
			}	
		}else{
			if( P2EX_OK.active == true ){
				P2EX_OK.SetActiveRecursively(false);	
			}
			if( mEffect2.active == true ){
				mEffect2.SetActiveRecursively(false);	
			}
		}
		
		//ガードゲージ
		float guard;
		guard = gs.mPlayer1.GetGuardGauge();
		// This uses the same lost-fraction rule as the HP gauge, scaled by each player's own
		// maximum.
		float guardScale = 1.0f - guard / gs.mPlayer1.GetMaxGuardGauge();
		P1_Guard.transform.localScale = new Vector3 (guardScale, 1.0f, 1.0f);
		guard = gs.mPlayer2.GetGuardGauge();
		guardScale = 1.0f - guard / gs.mPlayer2.GetMaxGuardGauge();
		P2_Guard.transform.localScale = new Vector3 (guardScale, 1.0f, 1.0f);
		
		//タイム
		int seconds = gs.GetGameTime();
		// The text is rebuilt only when the seconds change, and values under 10 get a leading
		// zero, so 7 shows as "07".
		if(time_bk != seconds)
		{
			if( seconds < 10 ){
				GameTime.Text = "[#2f0202]0" + seconds.ToString();
			}else{
				GameTime.Text = "[#2f0202]" + seconds.ToString();
			}
		}
		time_bk = seconds;
		
		if( tuto ){
			// The tuto flag limits this check to the first update past stage position 3.
			if( EL_Singleton< StageDataList >.GetInstance().getStagePos(GameData.currentStageData.stage_id) > 3 ){
				tuto = false;
				//挑戦したか
				int tried = PlayerPrefs.GetInt("TUTO_PAUSE",0);
				if(tried == 0){
					mTuto.gameObject.SetActiveRecursively(true);
				}else{
					Destroy(mTuto.gameObject);
					mTuto = null;
				}
			}
		}
	}
	
	public void RemoveTuto(){
		// These checks do nothing if the tutorial was already removed or never shown, so the flag
		// is saved only after it was visible.
		if( mTuto == null ){ return; }
		if( mTuto.gameObject.active  == false ){ return; }
		Destroy(mTuto.gameObject);
		mTuto = null;
		PlayerPrefs.SetInt("TUTO_PAUSE",1);
	}
	
	/// <summary>
	/// Returns 1 while a Began, Moved or Stationary touch first hits the guard button's collider,
	/// and 0 in every other case, including no touch.
	/// </summary>
	public int UpdateButton(){
		EL_InputManager.Touch touch;
		if( EL_InputManager.GetTouch( out touch ) ){
			if( touch.phase == TouchPhase.Began
			 || touch.phase == TouchPhase.Moved
			 || touch.phase == TouchPhase.Stationary
			 ){
				Ray ray = mUICamera.ScreenPointToRay( new Vector3( touch.position.x, touch.position.y, 0 ) );
				RaycastHit hitInfo;
				if( Physics.Raycast( ray, out hitInfo ) ){
					if( hitInfo.transform.gameObject == mGuardButton.gameObject ){
						return 1;
					}
				}
			}
		}
		return 0;
	}
	
	public void SetFace(string path, int player){
		// Any value other than 1 is treated as player 2.
		if(player == 1){
			Util.changeTexture(P1_Face.gameObject, path);
		}else{	
			Util.changeTexture(P2_Face.gameObject, path);
		}
	}
	
	public void OnP1ExPressed(){
		// Uses the GameSystem cached by Start or the last DoUpdate.
		gs.OnP1ExPressed();	
	}
}
