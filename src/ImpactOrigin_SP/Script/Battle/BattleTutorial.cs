/*
 * Runs a step-by-step battle tutorial as a state machine, advanced by calling DoUpdate once per
 * frame and reading back the returned mode. Taps routed to OnPage1Pressed set a flag that each
 * mode consumes to show or hide overlay buttons and text. Touch and swipe modes hide their hints
 * after a tap, count cnt down over later calls, then switch mode. Hints follow the opponent's high
 * or low part by projecting its world position through the game camera and TransRealScreen. Init
 * must run before DoUpdate because it fetches the GameSystem and sets the first mode.
 */
using UnityEngine;

//バトルチュートリアル
public class BattleTutorial : MonoBehaviour {
	//チュートリアルモードステートリスト
	public const int MODE_PAGE1        =0;//フリックの説明
	public const int MODE_UP_TOUCH     =1;//相手の上部にタッチ
	public const int MODE_UP_SWIPE     =2;//左スワイプ
	public const int MODE_LOW_TOUCH    =3;//相手の下部にタッチ
	public const int MODE_LOW_SWIPE    =4;//右スワイプ
	public const int MODE_DEFFENCE_EX  =5;
	public const int MODE_DEFFENCE     =6;//右下ガード
	public const int MODE_DEFFENCE2    =7;//左下ガード
	public const int MODE_SPECIAL_EX   =8;
	public const int MODE_SPECIAL      =9;//バーストエンブレムの説明
	public const int MODE_END    =10;
	public const int MODE_END_2    =11;
	public const int MODE_PLAY    =12;
	public int WAIT_TIME;
	
	//見た目
	public Camera mCamera;
	public UIButton mPage1;
	public UIButton mBg;
	public UIButton mRange;
	public UIButton mPointer;
	public UIButton mTap;
	public UIButton mSwipe;
	public UIButton mGuard;
	public UIButton mBS;
	public UIButton mSpe;
	public UIButton mSwipeH;
	public SpriteText mText1;
	public SpriteText mText2;
	public UIButton BSButton;
	public UIButton GButton;
	public UIButton sp;
	//チュートリアルモード
	private int mode;
	
	/// <summary>
	/// Counts calls after a tap before a touch or swipe step moves on. It drops only while
	/// page1Pressed is set, and the step switches once it goes below zero.
	/// </summary>
	private int cnt;
	/// <summary>
	/// Drives the looping swipe hint: it counts down from 15, moving the pointer while above -15,
	/// holding it until below -25, then restarting at 15.
	/// </summary>
	private int animCnt;
	
	/// <summary>
	/// Set by OnPage1Pressed and cleared when a step finishes with it. In touch and swipe modes it
	/// stays set across calls so cnt keeps counting.
	/// </summary>
	private bool page1Pressed;
	
	private GameSystem gs;
	
	private Vector3 highPos;
	private Vector3 lowPos;
	private Vector3 tmp;
	
	//Awake
	private void Awake() {
		// The two text objects are not hidden here; Init hides them.
		mPage1.gameObject.SetActiveRecursively(false);
		mBg.gameObject.SetActiveRecursively(false);
		mRange.gameObject.SetActiveRecursively(false);
		mPointer.gameObject.SetActiveRecursively(false);
		mTap.gameObject.SetActiveRecursively(false);
		mSwipe.gameObject.SetActiveRecursively(false);
		mGuard.gameObject.SetActiveRecursively(false);
		mBS.gameObject.SetActiveRecursively(false);
		mSpe.gameObject.SetActiveRecursively(false);
		mSwipeH.gameObject.SetActiveRecursively(false);
	}
	
	//Initialize
	public void Init() {
		//表示
		mPage1.gameObject.SetActiveRecursively(true);
		mBg.gameObject.SetActiveRecursively(true);
		mode=MODE_PAGE1;
		page1Pressed=false;
		
		mRange.gameObject.SetActiveRecursively(false);
		mPointer.gameObject.SetActiveRecursively(false);
		mTap.gameObject.SetActiveRecursively(false);
		mSwipe.gameObject.SetActiveRecursively(false);
		mText1.gameObject.SetActiveRecursively(false);
		mText2.gameObject.SetActiveRecursively(false);
		mSwipeH.gameObject.SetActiveRecursively(false);

		// Hint modes read the opponent and camera through gs, so this must be set before the first
		// DoUpdate.
		gs = GameSystem.GetInstance();

	}
	
	//メインループ
	public int DoUpdate() {
		switch(mode) {
		case MODE_PAGE1:
			if(page1Pressed) {
				mode++;
				page1Pressed=false;
				mPage1.gameObject.SetActiveRecursively(false);
				mBg.gameObject.SetActiveRecursively(false);
				cnt=WAIT_TIME;
				mRange.gameObject.SetActiveRecursively(true);
				mPointer.gameObject.SetActiveRecursively(true);
				mTap.gameObject.SetActiveRecursively(true);
				// This 15 is the count in effect: after a tap in MODE_UP_TOUCH, 16 more calls (15
				// down to -1) pass before the swipe step starts.
				cnt=15;
			}
			break;
		case MODE_UP_TOUCH:
			// Recomputed every call so the marker follows the opponent's high part as it moves.
			highPos = gs.mPlayer2.mParts[Consts.PART_HIGH].transform.position;
			tmp = TransRealScreen(gs.mCamera.WorldToScreenPoint(highPos));
			mRange.transform.localPosition = tmp;
			// The pointer sits 50 right and 30 below the target, with z 10 less than the target.
			mPointer.transform.localPosition = new Vector3(tmp.x+50,tmp.y-30,tmp.z-10);
			mPointer.animation.Play();
			mTap.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
			if(page1Pressed ) {
				cnt--;
				mRange.gameObject.SetActiveRecursively(false);
				mPointer.gameObject.SetActiveRecursively(false);
				mTap.gameObject.SetActiveRecursively(false);
				if(cnt<0) {
					cnt=WAIT_TIME;
					mode=MODE_UP_SWIPE;
					mPointer.animation.Stop();
					mRange.gameObject.SetActiveRecursively(true);
					mPointer.gameObject.SetActiveRecursively(true);
					mSwipe.gameObject.SetActiveRecursively(true);
					animCnt=15;
					page1Pressed=false;
					// 15+8+3+8+10 = 44, so the swipe step waits 45 counted calls after its tap.
					cnt=15+8+3+8+10;
				}
			}
			break;
		case MODE_UP_SWIPE: 
			highPos = gs.mPlayer2.mParts[Consts.PART_HIGH].transform.position;
			tmp = TransRealScreen(gs.mCamera.WorldToScreenPoint(highPos));
			mRange.transform.localPosition=tmp;
			mPointer.animation.Stop();
			mPointer.transform.localScale=Vector3.one;
			mSwipe.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
			animCnt--;
			// x - animCnt*10 moves the pointer 10 units right per call: animCnt 14 gives tmp.x-140
			// and -14 gives tmp.x+140. From -15 to -25 its position is not updated, and at -26 the
			// loop resets.
			if(animCnt>-15) {
				mPointer.transform.localPosition = new Vector3(tmp.x-animCnt*10,tmp.y-20,tmp.z-10);
			} else if(animCnt<-15-10) {
				animCnt=15;
			}
			if(page1Pressed) {
				cnt--;
				mRange.gameObject.SetActiveRecursively(false);
				mPointer.gameObject.SetActiveRecursively(false);
				mSwipe.gameObject.SetActiveRecursively(false);
				if(cnt<0) {
					cnt=WAIT_TIME;
					mode=MODE_LOW_TOUCH;
					mPointer.animation.Stop();
					mRange.gameObject.SetActiveRecursively(true);
					mPointer.gameObject.SetActiveRecursively(true);
					mTap.gameObject.SetActiveRecursively(true);
					// Placing the markers at the low part now keeps them from showing at the high
					// part's last position.
					lowPos = gs.mPlayer2.mParts[Consts.PART_LOW].transform.position;
					tmp = TransRealScreen(gs.mCamera.WorldToScreenPoint(lowPos));
					mTap.gameObject.SetActiveRecursively(true);
					mRange.transform.localPosition=tmp;
					mPointer.transform.localPosition = new Vector3(tmp.x+50,tmp.y-30,tmp.z-10);
					if(!mPointer.animation.isPlaying) {
						mPointer.animation.Play();
					}
					page1Pressed=false;
					// 23 gives 24 counted calls after the low touch tap.
					cnt=23;
					mPointer.transform.localPosition = new Vector3(tmp.x+50,tmp.y-30,tmp.z-10);
					mTap.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
				}
			}
			break;
		case MODE_LOW_TOUCH:
			lowPos = gs.mPlayer2.mParts[Consts.PART_LOW].transform.position;
			tmp = TransRealScreen(gs.mCamera.WorldToScreenPoint(lowPos));
			mRange.transform.localPosition=tmp;
			mPointer.transform.localPosition = new Vector3(tmp.x+50,tmp.y-30,tmp.z-10);
			mTap.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
			if(page1Pressed) {
				cnt--;
				mRange.gameObject.SetActiveRecursively(false);
				mPointer.gameObject.SetActiveRecursively(false);
				mTap.gameObject.SetActiveRecursively(false);
				if(cnt<0) {
					cnt=WAIT_TIME;
					mode=MODE_LOW_SWIPE;
					mPointer.animation.Stop();
					mRange.gameObject.SetActiveRecursively(true);
					mPointer.gameObject.SetActiveRecursively(true);
					mSwipe.gameObject.SetActiveRecursively(true);
					animCnt=15;
					page1Pressed=false;
					// 34 gives 35 counted calls after the low swipe tap.
					cnt=34;

					lowPos = gs.mPlayer2.mParts[Consts.PART_LOW].transform.position;
					tmp = TransRealScreen(gs.mCamera.WorldToScreenPoint(lowPos));
					mRange.transform.localPosition=tmp;
					mPointer.animation.Stop();
					mPointer.transform.localScale=Vector3.one;
					mSwipe.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
				}
			}
			break;
		case MODE_LOW_SWIPE: 
			lowPos = gs.mPlayer2.mParts[Consts.PART_LOW].transform.position;
			tmp = TransRealScreen(gs.mCamera.WorldToScreenPoint(lowPos));
			mRange.transform.localPosition=tmp;
			mPointer.animation.Stop();
			mPointer.transform.localScale=Vector3.one;
			mSwipe.transform.localPosition = new Vector3(tmp.x,tmp.y+60,tmp.z-10);
			animCnt--;
			if(animCnt>-15) {
				mPointer.transform.localPosition = new Vector3(tmp.x-animCnt*10,tmp.y-20,tmp.z-10);
			} else if(animCnt<-15-10) {
				animCnt=15;
			}
			if(page1Pressed) {
				cnt--;
				mSwipe.gameObject.SetActiveRecursively(false);
				mPointer.gameObject.SetActiveRecursively(false);
				mRange.gameObject.SetActiveRecursively(false);
				if(cnt<0) {
					cnt=WAIT_TIME;
					mode=MODE_DEFFENCE_EX;
					mPointer.animation.Stop();
					page1Pressed=false;
					mBg.gameObject.SetActiveRecursively(true);
					mBS.gameObject.SetActiveRecursively(true);
					mGuard.gameObject.SetActiveRecursively(true);
					mText1.gameObject.SetActiveRecursively(true);
					mText2.gameObject.SetActiveRecursively(true);
					// Strings are looked up by key through GameString.
					mText1.Text=GameString.GetString("BattleTuto1-1");
					mText1.transform.localPosition=new Vector3(0,80,-10);
					mText2.Text=GameString.GetString("BattleTuto1-3");
					mText2.transform.localPosition=new Vector3(0,-100,-10);
					page1Pressed=false;

				}
			}
			break;
		case MODE_DEFFENCE_EX:
			if(page1Pressed) {
				mode=MODE_DEFFENCE;
				cnt=WAIT_TIME;
				mBg.gameObject.SetActiveRecursively(false);
				mBS.gameObject.SetActiveRecursively(false);
				mGuard.gameObject.SetActiveRecursively(false);
				mText1.gameObject.SetActiveRecursively(false);
				mText2.gameObject.SetActiveRecursively(false);
				mPointer.gameObject.SetActiveRecursively(true);
				// Uses BSButton's world position, offset 170 right and 20 down, as the pointer's
				// local position.
				mPointer.transform.localPosition=new Vector3(BSButton.transform.position.x+170,BSButton.transform.position.y-20,-10);
				page1Pressed=false;
			}
			break;
		case MODE_DEFFENCE:
			if(page1Pressed) {
				page1Pressed=false;
				mode=MODE_DEFFENCE2;
				mPointer.gameObject.SetActiveRecursively(true);
				// Same offsets as the previous step, now relative to GButton.
				mPointer.transform.localPosition=new Vector3(GButton.transform.position.x+170,GButton.transform.position.y-20,-10);
			}
			break;
		case MODE_DEFFENCE2:
			if(page1Pressed) {
				mode=MODE_SPECIAL_EX;
				mPointer.gameObject.SetActiveRecursively(false);
				mBg.gameObject.SetActiveRecursively(true);
				mSpe.gameObject.SetActiveRecursively(true);
				page1Pressed=false;
				mText1.Text=GameString.GetString("BattleTuto2-1");
				mText1.gameObject.SetActiveRecursively(true);
				// mText2 is shown without new text, so it still carries the "BattleTuto1-3" string
				// set earlier.
				mText2.gameObject.SetActiveRecursively(true);
				mText1.transform.localPosition=new Vector3(0,70,-10);
			}
			break;
		case MODE_SPECIAL_EX:
			if(page1Pressed) {
				mode=MODE_SPECIAL;
				mBg.gameObject.SetActiveRecursively(false);
				mSpe.gameObject.SetActiveRecursively(false);
				cnt=WAIT_TIME;
				// Calls AddEx(100) on the player's own character before pointing at sp.
				gs.myPlayer.AddEx(100);
				mText1.gameObject.SetActiveRecursively(false);
				mText2.gameObject.SetActiveRecursively(false);
				page1Pressed=false;
				// 15+30+5 = 50, so 51 counted calls after the tap.
				cnt=15+30+5;
				mPointer.gameObject.SetActiveRecursively(true);
				mPointer.transform.localPosition=new Vector3(sp.transform.position.x+90,sp.transform.position.y-50,-10);
				if(!mPointer.animation.isPlaying) {
					mPointer.animation.Play();
				}
			}
			break;
		case MODE_SPECIAL:
			if(page1Pressed) {
				cnt--;
				mPointer.gameObject.SetActiveRecursively(false);
				if(cnt<0) {
					mode=MODE_END;
					mBg.gameObject.SetActiveRecursively(true);
					page1Pressed=false;
					mText1.Text=GameString.GetString("BattleTuto3-1");
					mText1.gameObject.SetActiveRecursively(true);
					mText1.transform.localPosition=new Vector3(0,0,-10);
				}
			}
			break;
		case MODE_END:
			if(page1Pressed) {
				mText1.Text=GameString.GetString("BattleTuto3-2");
				// Shifts the text 50 units up in world space, unlike the localPosition placements
				// elsewhere.
				mText1.transform.position+=Vector3.up*50;
				mSwipeH.gameObject.SetActiveRecursively(true);
				mode=MODE_END_2;
				page1Pressed=false;
			}
			break;
		case MODE_END_2:
			if(page1Pressed) {
				mode=MODE_PLAY;
				mBg.gameObject.SetActiveRecursively(false);
				mText1.gameObject.SetActiveRecursively(false);
				mSwipeH.gameObject.SetActiveRecursively(false);
				page1Pressed=false;
			}
			break;
		default:
			//no action
			break;
		}
		// Once MODE_PLAY is reached the default branch does nothing, so every later call returns
		// MODE_PLAY unchanged.
		return mode;
	}
	
	//1ページ目が押された時
	public void OnPage1Pressed () {
		// Only sets a flag. Several taps between two DoUpdate calls count as one.
		page1Pressed=true;
	}
	
	public void delPointer() {
		// Hides the pointer without changing mode.
		mPointer.gameObject.SetActiveRecursively(false);
	}
	
	public int GetMode() {
		return mode;
	}
	
	//仮想座標を実画面座標へ変換
	private Vector3 TransRealScreen(Vector3 tmp) {
		// Scales screen pixels to an 800x480 space centred on the origin and passes z through. For
		// example, on a 1600x960 screen the point (800,480) becomes (400,240), then (0,0).
		var x=tmp.x;
		var y=tmp.y;
		x=x*800/Screen.width;
		y=y*480/Screen.height;
		tmp = new Vector3(x,y,tmp.z);
		tmp-=Vector3.right*400;
		tmp-=Vector3.up*240;
		return tmp;
	}
}
