/*
 * Runs the battle screen of a one-on-one fighting game as a singleton. FixedUpdate is a
 * frame-counted state machine keyed on mode: it moves through init, round intro, an optional
 * opening camera sweep, a ready countdown, play or tutorial, a special-move cutscene, time-up and
 * result phases. Each phase counts waitCnt down (or cntSpecialCamera up) and switches mode when
 * the count runs out. During play, touch input from UpdateController and the guard button drive
 * myPlayer, the AI drives rivalsPlayer, and both are ticked every fixed step. Outside callers set
 * up the fighters, map and pause state, and PlayGame starts the loop, which does nothing while
 * OnPause is set.
 */
using UnityEngine;
using System;

/// <summary>
/// ゲームシステムの根幹部分
/// </summary>

public class GameSystem : EL_Singleton<GameSystem> {
    /// <summary>
    /// Frames per second assumed by every frame counter here, so FRAME_RATE * 2 is a two-second
    /// wait of 60 ticks.
    /// </summary>
    public const int FRAME_RATE = 30;
    /// <summary>
    /// Integer division, so 1000/30 gives 33.
    /// </summary>
    private const int MSEC_PER_FRAME = 1000/FRAME_RATE;
    /// <summary>
    /// Indices into mAudioSource, used by PlaySe.
    /// </summary>
    public const int SE_BLUNT1 = 0;
    public const int SE_BLUNT2 = 1;
    public const int SE_SLASH1 = 2;
    public const int SE_SLASH2 = 3;
    public const int SE_GUARD = 4;
    public const int SE_CRASH = 5;
    public const int SE_PIYORI = 6;
    public const int SE_SPECIAL = 7;
	public const int SE_BS = 8;
	public const int SE_DOWN = 9;
    private const int HIGH =  0;
    private const int MIDDLE = 1;
    private const int LOW =  2;

    //登場人物
    public PlayerManager mPlayer1;
    public PlayerManager mPlayer2;
    public bool camera = true;
    //GUI
    public GameInfo mGameInfo;
    public DebugInfo mDebugInfo;
    //地形
    public GameObject mMap;
    //チュートリアル
    public BattleTutorial mTuto;
    //その他
    public Camera mCamera;
    public LineRenderer mLR;
    public bool LINE;
    public AudioSource[] mAudioSource;
    //変数
    private AI ai = new AI();
    /// <summary>
    /// Remaining battle time in ticks. InitGame sets it to BattleTime * FRAME_RATE * 2, MODE_GAME
    /// decrements it once per tick, and any value below 60 means time up.
    /// </summary>
    private int time = 60;
    public int BattleTime;
    public int TIME_UP_FRAME;
    public int RESULT_FRAME;
    private float worldRange = 13;      //world範囲:±この値
    public GameObject mSpecialBG;
    private int attackCnt;   //最後にヒットしてからの時間
    private int priority;
    private bool OnPause;
    private bool bgm = true;
    private bool se = true;
    private bool vib = true;
    private GameObject message;
    public MenuManager mMenuManager;
    private String currentBgm;
    public bool tuto;
    //カメラ
    public PlayerManager myPlayer;
    /// <summary>
    /// Set from mPlayer2 in Initialize. This is the opponent whose body and head UpdateController
    /// hit-tests, and the fighter the AI is given in AttachEnemy.
    /// </summary>
    private PlayerManager rivalsPlayer;
    /// <summary>
    /// World-space point where the current touch began. swipeAttr holds the part the finger passed
    /// over before the swipe crossed its threshold: 0 for body, 1 for head, -1 for none.
    /// </summary>
    private Vector3 swipeStart;
    /// <summary>
    /// Cleared once a swipe attack fires or guard is pressed, so one swipe gives at most one swipe
    /// attack.
    /// </summary>
    private bool isSwipeEnable;
    private int swipeAttr;
    
    /// <summary>
    /// 1 when the special move belongs to myPlayer and 2 otherwise. cntSpecialCamera counts ticks
    /// through the MODE_SPECIAL timeline.
    /// </summary>
    private int exPlayer;
    private int cntSpecialCamera;
    private Vector3 camera_bk;
    /// <summary>
    /// Ticks left of the close-up started by SetZoomCamera. While it is nonzero it takes precedence
    /// over the pan.
    /// </summary>
    private int zoomCnt;
    /// <summary>
    /// Per-tick x step and ticks left for the pan started by ChaseCamera. CNT_MOVE is the pan
    /// length in ticks.
    /// </summary>
    private float distMoveCamera;
    private int cntMoveCamera;
    public int CNT_MOVE;

    private PlayerData playerData;
    public EnemyData enemyData;

    //デバッグ用
    Vector3 cameraPos_bk;
    Quaternion cameraRot_bk;

    //モード
    private int mode;
    private int waitCnt;
    private int time_bk;

    private int rivalState_bk;
    /// <summary>
    /// Nonzero while an ex window runs. MODE_GAME advances it each tick and clears it after it
    /// passes 150, and IsEx reports it.
    /// </summary>
    private int exCnt;
    private int exCombo;
    private int P1_State;
    private int P2_State;

    /// <summary>
    /// Runs when the singleton is set up. The game starts paused, so FixedUpdate does nothing until
    /// PlayGame or SetPause(false) is called. myPlayer and rivalsPlayer are fixed to player 1 and
    /// player 2 here, which is why exPlayer 1 later means mPlayer1. With LINE on, mLR draws the
    /// swipe trace and the UIButtons on mPlayer2's first two parts are hidden.
    /// </summary>
    protected override void Initialize(){
        time_bk = Environment.TickCount;
        OnPause = true;
        myPlayer = mPlayer1;
        rivalsPlayer = mPlayer2;
        if(LINE){
            mLR.gameObject.SetActiveRecursively(true);
            mPlayer2.mParts[0].GetComponentInChildren<UIButton>().gameObject.SetActiveRecursively(false);
            mPlayer2.mParts[1].GetComponentInChildren<UIButton>().gameObject.SetActiveRecursively(false);
        }
        // The special-move backdrop stays hidden until MODE_SPECIAL shows it.
        mSpecialBG.SetActiveRecursively(false);
    }

    /// <summary>
    /// Each call is one game frame. Most branches count waitCnt down past zero, so a phase entered
    /// with waitCnt = n lasts n + 1 ticks before it switches.
    /// </summary>
    void FixedUpdate () {	
        if(OnPause) return;
        int ret;
        switch(mode){
            // Works like MODE_GAME but without the timer or the AI tick. The guard button is read
            // only on the tutorial's DEFFENCE2 and PLAY steps.
            case Consts.MODE_TUTO:     //チュートリアル
                ret = mTuto.DoUpdate();
                if(ret == BattleTutorial.MODE_DEFFENCE2 || ret == BattleTutorial.MODE_PLAY){
                    int state = myPlayer.GetState();
                    if(state == (int)PlayerState.ATTACK || state == Consts.STATE_EXSTOP || state == Consts.STATE_GUARD || state == Consts.STATE_GUARD_SUCCESS || myPlayer.IsResevable()){
                        // UpdateButton returning 1 means guard is held. Letting go returns the
                        // player to ATTACK and advances the tutorial page.
                        ret = mGameInfo.UpdateButton();
                        if(ret == 1){
                            myPlayer.SetState(Consts.STATE_GUARD);
                            isSwipeEnable = false;
                        }
                        else if(myPlayer.GetState() == Consts.STATE_GUARD){
                            myPlayer.SetState((int)PlayerState.ATTACK);
                            mTuto.OnPage1Pressed();
                        }
                    }
                }
                ret = myPlayer.DoUpdate();
                rivalsPlayer.DoUpdate();
                mGameInfo.DoUpdate();
                // Either side reaching 0 HP ends the round. InitResult chooses the message and
                // sets waitCnt to RESULT_FRAME for the finishing phase.
                if(myPlayer.GetHp() == 0 || rivalsPlayer.GetHp() == 0){
                    InitResult();
                    mode = Consts.MODE_BEFORE_RESULT;
                }
                // The close-up after a knockdown wins over the pan. When its 30 ticks end,
                // InitCamera restores the normal view.
                if(zoomCnt > 0){
                    zoomCnt--;
                    ZoomCamera();
                    if(zoomCnt == 0){
                        InitCamera();
                    }
                }
                else if(cntMoveCamera > 0){
                    cntMoveCamera--;
                    mCamera.transform.position += Vector3.right * distMoveCamera;
                }
                break;
			// Opening shot for the first fight: the camera holds high above and behind the
			// fighters' midpoint (y 16, z 6) looking down at it. MODE_WAIT enters this with
			// waitCnt 0, so it lasts one tick before the sweep starts with waitCnt FRAME_RATE.
			case Consts.MODE_CAMERA_WAIT:     //ゲーム開始
				waitCnt--;
				mCamera.transform.position = new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 16, 6);
				mCamera.transform.LookAt(new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 2, 0));
				if(waitCnt < 0){
					mode = Consts.MODE_CAMERA;
					waitCnt = FRAME_RATE;			//ひょっこり
	            }
            	break;
			// Each tick the camera orbits the midpoint by 6 degrees about the vertical axis and
			// drops 7/15 units. Over the 31 ticks of waitCnt 30..0 that adds up to about 186
			// degrees and 14.5 units. At the end it snaps to the standard side view (y 2, z -6).
			case Consts.MODE_CAMERA:     //ひょっこり
				mCamera.transform.RotateAround(new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 2, 0), Vector3.up, 6);
				mCamera.transform.position -= new Vector3(0, 7.0f/15, 0);
				mCamera.transform.LookAt(new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 2, 0));
				waitCnt--;
				if(waitCnt < 0){
					mCamera.transform.position = new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 2, -6);
					mCamera.transform.LookAt(new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 2, 0));
		            mode = Consts.MODE_PREPARE;
					SoundPool.PlaySE("ROUND");
					// Moves to a ready countdown of 91 ticks with the BGM chosen. BATTLE is used
					// normally, BOSS1 when crntBattle is above 1, and BOSS2 when in addition
					// getStagePos(...) + 1 is a multiple of 5, e.g. position 4 or 9.
					waitCnt = 90;
	                currentBgm = "BATTLE";
	                if(EL_Singleton<GameData>.GetInstance().crntBattle > 1){
	                    currentBgm = "BOSS1";
	                    if((EL_Singleton<StageDataList>.GetInstance().getStagePos(GameData.currentStageData.stage_id) + 1) % 5 == 0){
	                        currentBgm = "BOSS2";
	                    }
	                }
					SoundPool.StopBGM();
					SoundPool.PlayBGM(currentBgm);
					if(EL_Singleton<GameData>.GetInstance().crntFight == 0) SetMessage("Message/engage_1st");
				}
                break;
            // Entered from PlayGame or after a result. It resets fighters, timer and camera, then
            // waits 21 ticks in MODE_WAIT.
            case Consts.MODE_INIT:     //ゲーム初期化
                InitGame();
                waitCnt = 20;
                mode = Consts.MODE_WAIT;
                break;
            // Fighters are ticked for their intro but no input is read. READY plays when waitCnt
            // is 50. At the end the round starts with both fighters in ATTACK, or in tutorial mode
            // if the tutorial is unfinished.
            case Consts.MODE_PREPARE:     //ゲーム開始
                if(waitCnt == 50){
                    SoundPool.PlaySE("READY");
                    SetMessage("Message/ready");
                }
                myPlayer.DoUpdate();
                rivalsPlayer.DoUpdate();
                mGameInfo.DoUpdate();
                waitCnt--;
                if(waitCnt < 0){
                    SetMessage("Message/action");
                    SoundPool.PlaySE("ACTION");
                    mode = Consts.MODE_GAME;
                    if(GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_NOTFINISHED){
                        mode = Consts.MODE_TUTO;
                        InitTuto();
                    }
                    else{
                        myPlayer.SetState((int)PlayerState.ATTACK);
                        rivalsPlayer.SetState((int)PlayerState.ATTACK);
                    }
                }
                break;
            case Consts.MODE_GAME:     //ゲーム中
                // Time up is checked first, so the tick that drops time below 60 skips input and
                // fighter updates.
                time--;
                if(time < 60){
                    waitCnt = TIME_UP_FRAME;
                    mode = Consts.MODE_TIME_UP;
                    SetMessage("Message/timeup");
                    SoundPool.PlaySE("TIMEUP");
                    mGameInfo.DoUpdate();
                }
                else{       //時間までゲーム継続
                    if(exCnt != 0){
                        exCnt++;
                        if(exCnt > 150){
                            exCnt = 0;
                        }
                    }
                    int state = myPlayer.GetState();
                    // Input is taken only in states that accept it. The guard button itself is
                    // read only while attacking or already guarding.
                    if(state == (int)PlayerState.ATTACK || state == Consts.STATE_EXSTOP || state == Consts.STATE_GUARD || state == Consts.STATE_GUARD_SUCCESS || myPlayer.IsResevable()){
                        if(state == (int)PlayerState.ATTACK || state == Consts.STATE_GUARD){
                            ret = mGameInfo.UpdateButton();
                            if(ret == 1){
                                myPlayer.SetState(Consts.STATE_GUARD);
                                // Cancels the current swipe so it cannot fire a swipe attack while
                                // guarding.
                                isSwipeEnable = false;
                            }
                            else if(myPlayer.GetState() == Consts.STATE_GUARD){
                                myPlayer.SetState((int)PlayerState.ATTACK);
                            }
                        }
                    }
                    // Order matters: myPlayer acts first, then the AI picks the rival's action,
                    // then the rival updates, then the HUD shows both.
                    ret = myPlayer.DoUpdate();     //ｱｸｼｮﾝ確定
                    ai.DoUpdate();
                    rivalsPlayer.DoUpdate();
                    mGameInfo.DoUpdate();
                    // A KO still gets this tick's camera step. The next tick runs
                    // MODE_BEFORE_RESULT.
                    if(myPlayer.GetHp() == 0 || rivalsPlayer.GetHp() == 0){
                        InitResult();
                        mode = Consts.MODE_BEFORE_RESULT;
                    }
                    // Same camera handling as in tutorial mode.
                    if(zoomCnt > 0){
                        zoomCnt--;
                        ZoomCamera();
                        if(zoomCnt == 0){
                            InitCamera();
                        }
                    }
                    else if(cntMoveCamera > 0){
                        cntMoveCamera--;
                        mCamera.transform.position += Vector3.right * distMoveCamera;
                    }
                }
                break;
            // Cutscene started by SpecialCamera and timed by cntSpecialCamera, which is 1 on the
            // first tick. During ticks 1-15 both fighters are kept paused.
            case Consts.MODE_SPECIAL:     //必殺技演出
                cntSpecialCamera++;
                if(cntSpecialCamera < 16){
                    mPlayer1.OnPause();
                    mPlayer2.OnPause();
                }
                else if(cntSpecialCamera < 23){
                    if(mCamera.transform.position.z < -1.5){
                        mCamera.transform.position += Vector3.forward * (3.0f / 3.5f); 
                        if(exPlayer == 1) mCamera.transform.position = new Vector3(mPlayer1.transform.position.x + 1.5f, mCamera.transform.position.y, mCamera.transform.position.z);
                        else mCamera.transform.position = new Vector3(mPlayer2.transform.position.x - 1.5f, mCamera.transform.position.y, mCamera.transform.position.z);
                        if(mCamera.transform.position.z > -1){
                            mCamera.transform.position = new Vector3(mCamera.transform.position.x, mCamera.transform.position.y, -1.5f);
                        }
                    }
                    if(exPlayer == 1) mCamera.transform.LookAt(new Vector3(mPlayer1.transform.position.x, 2.5f, mPlayer1.transform.position.z));
                    else mCamera.transform.LookAt(new Vector3(mPlayer2.transform.position.x, 2.5f, mPlayer2.transform.position.z));
                    // Ticks 16-19: the map is swapped for the backdrop once. The backdrop is kept
                    // 5 units in front of the screen centre, facing the same way as the camera.
                    if(cntSpecialCamera < 20){
                        if(!mSpecialBG.active){
                            mMap.SetActiveRecursively(false);
                            mSpecialBG.SetActiveRecursively(true);
                            mSpecialBG.animation.Play();
                        }
                        Vector3 v = mCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/2,5));
                        mSpecialBG.transform.position = v;
                        mSpecialBG.transform.rotation = mCamera.transform.rotation;
                    }
                }
                else if(cntSpecialCamera < 38){     //必殺技再生中
                    Vector3 v = mCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/2,5));
                    mSpecialBG.transform.position = v;
                    mSpecialBG.transform.rotation = mCamera.transform.rotation;
                    if(exPlayer == 1) mPlayer2.transform.position = new Vector3(mPlayer2.transform.position.x, -10, mPlayer2.transform.position.z);
                    else mPlayer1.transform.position = new Vector3(mPlayer1.transform.position.x, -10, mPlayer1.transform.position.z);
                }
                else if(cntSpecialCamera < 38 + 7){
                    if(!mMap.active){
                        mMap.SetActiveRecursively(true);
                        mSpecialBG.animation.Stop();
                        mSpecialBG.SetActiveRecursively(false);
                        if(exPlayer == 1) mPlayer2.transform.position = new Vector3(mPlayer2.transform.position.x, 0, mPlayer2.transform.position.z);
                        else mPlayer1.transform.position = new Vector3(mPlayer1.transform.position.x, 0, mPlayer1.transform.position.z);
                    }
                    if(mCamera.transform.position.z > -6){
                        mCamera.transform.position -= Vector3.forward * (3.0f / 3.5f);
                        if(exPlayer == 1) mCamera.transform.position -= Vector3.right * 0.1f;
                        else mCamera.transform.position += Vector3.right * 0.1f;
                    }
                    if(exPlayer == 1) mCamera.transform.LookAt(mPlayer1.mParts[(int)PartsType.C1].position);
                    else mCamera.transform.LookAt(mPlayer2.mParts[(int)PartsType.C1].position);
                }
                else{
                    InitCamera();
                    mPlayer1.OnResume();
                    mPlayer2.OnResume();
                    if(exPlayer == 1) mPlayer1.SetOra();
                    else mPlayer2.SetOra();
                    mode = GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_NOTFINISHED ? Consts.MODE_TUTO : Consts.MODE_GAME;
                }
                break;

            // Equal HP percentages fall to the else branch, so the user loses on a tie.
            case Consts.MODE_TIME_UP:     //HP負け＆時間終了
                waitCnt--;
                if(waitCnt < 1){
                    if(myPlayer.GetHpPercent() > rivalsPlayer.GetHpPercent()){
                        myPlayer.SetState((int)PlayerState.WIN);
                        rivalsPlayer.SetState((int)PlayerState.LOSE);
                    }
                    else{
                        myPlayer.SetState((int)PlayerState.LOSE);
                        rivalsPlayer.SetState((int)PlayerState.WIN);
                    }
                    InitResultTimeup();
                    mode = Consts.MODE_RESULT;
                }
                break;
            // Fighters keep updating for RESULT_FRAME + 1 ticks. If the user survives and
            // GetBattleWon is above 0, a win pose and a close camera are shown for 61 more ticks.
            // Otherwise the result runs on the next tick.
            case Consts.MODE_BEFORE_RESULT:     //終了演出
                myPlayer.DoUpdate();
                rivalsPlayer.DoUpdate();
                waitCnt--;
                if(waitCnt < 0){
                    if(myPlayer.GetHp() > 0){       //勝ち
                        if(0 < EL_Singleton<GameData>.GetInstance().GetBattleWon()){
                            waitCnt = 2 * FRAME_RATE;
                            mode = Consts.MODE_RESULT;
                            myPlayer.SetState((int)PlayerState.FINAAL);
                            mCamera.transform.position = new Vector3(myPlayer.transform.position.x + 3, 2, -1);
                            mCamera.transform.LookAt(new Vector3(mPlayer1.transform.position.x, 2, mPlayer1.transform.position.z));
                            SetMessage("Message/win");
                            SoundPool.PlaySE("WIN");
                            // Places the win message in world space 100 pixels below screen centre
                            // and 1 unit from the camera. It takes the camera's rotation turned
                            // 180 degrees about y, at scale 0.1.
                            message.transform.position = mCamera.ScreenToWorldPoint (new Vector3 (Screen.width/2, Screen.height/2-100, 1f));
                            message.transform.rotation = mCamera.transform.rotation;
                            message.transform.rotation *= Quaternion.AngleAxis(180, Vector3.up);
                            message.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        }
                        else{
                            waitCnt = 0;
                            mode = Consts.MODE_RESULT;
                        }
                    }else{     //負け
                        waitCnt = 0;
                        mode = Consts.MODE_RESULT;
                    }
                }
                break;
            // A message must exist here; InitResult or InitResultTimeup set it. A time-up round
            // (time below 60) is judged by HP percent, a KO by raw HP. A boss win, meaning
            // crntBattle above 1 and GetBattleWon above 0, goes to MODE_CLEAR and leaves early.
            // Every other outcome reports FightWon or FightLost to MenuManager and goes back to
            // MODE_INIT.
            case Consts.MODE_RESULT:     //リザルトモード
                waitCnt--;
                if(waitCnt < 0){
                    message.SetActiveRecursively(false);
                    if(time < 60){
                        if(myPlayer.GetHpPercent() > rivalsPlayer.GetHpPercent()){   //勝ち
                            if(EL_Singleton<GameData>.GetInstance().crntBattle > 1 && 0 < EL_Singleton<GameData>.GetInstance().GetBattleWon()){    //ボス戦
                                SetMessage("Message/stageclear");
                                SoundPool.StopBGM();
                                SoundPool.PlayBGM("CLEAR");
                                mode = Consts.MODE_CLEAR;
                                waitCnt = FRAME_RATE * 2;
                                break;
                            }else{       //通常戦
                                EL_Singleton<MenuManager>.GetInstance().FightWon();
                            }
                        }
                        else{
                            // When GetBattleLost is above 0, a loss turns ads on temporarily
                            // before the menu is told.
                            if(0 < EL_Singleton<GameData>.GetInstance().GetBattleLost()) Native.enableDisableAdsTemporary(true);
                            EL_Singleton<MenuManager>.GetInstance().FightLost();
                        }
                    }
                    else if(myPlayer.GetHp() > rivalsPlayer.GetHp()){   //勝ち
                        if(EL_Singleton<GameData>.GetInstance().crntBattle > 1 && 0 < EL_Singleton<GameData>.GetInstance().GetBattleWon()){    //ボス戦
                            SetMessage("Message/stageclear");
                            SoundPool.StopBGM();
                            SoundPool.PlayBGM("CLEAR");
                            mode = Consts.MODE_CLEAR;
                            waitCnt = FRAME_RATE * 2;
                            message.transform.position = mCamera.ScreenToWorldPoint (new Vector3 (Screen.width/2, Screen.height/2-100, 1f));
                            message.transform.rotation = mCamera.transform.rotation;
                            message.transform.rotation *= Quaternion.AngleAxis(180, Vector3.up);
                            message.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                            break;
                        }else{       //通常戦
                            EL_Singleton<MenuManager>.GetInstance().FightWon();
                        }
                    }
                    else{       //負け
                        if(0 < EL_Singleton<GameData>.GetInstance().GetBattleLost()) Native.enableDisableAdsTemporary(true);
                        EL_Singleton<MenuManager>.GetInstance().FightLost();
                    }
                    // The next tick runs MODE_INIT, so the following fight starts without a pause.
                    // Collecting and unloading here releases assets that are no longer referenced.
                    mode = Consts.MODE_INIT;
                    GC.Collect();
					Resources.UnloadUnusedAssets();
                }
                break;
			// Round intro. For the first fight (crntFight 0) ads are switched off and the camera
			// sweep runs. Otherwise the round sound and the engage message for the 2nd or final
			// fight play, and MODE_PREPARE begins with 90.
			case Consts.MODE_WAIT:	//Round1 etc..
				waitCnt--;
				if(waitCnt < 0){
					mode = Consts.MODE_PREPARE;
					waitCnt = 90;
					if(EL_Singleton<GameData>.GetInstance().crntFight == 0){
                        Native.enableDisableAdsTemporary(false);
						waitCnt = 0;
						mode = Consts.MODE_CAMERA_WAIT;	//not ready		
						break;
					}
					SoundPool.PlaySE("ROUND");
					if(EL_Singleton<GameData>.GetInstance().crntFight == 0) SetMessage("Message/engage_1st");
					else if(EL_Singleton<GameData>.GetInstance().crntFight == 1) SetMessage("Message/engage_2nd");
					else SetMessage("Message/engage_final");
				}
				break;
			// After the 61-tick stage-clear wait it reports the win, turns ads on, and pauses the
			// loop in MODE_WAIT. PlayGame later resets mode to MODE_INIT.
			case Consts.MODE_CLEAR:
				waitCnt--;
				if(waitCnt < 0){
					EL_Singleton<MenuManager>.GetInstance().FightWon();
					Native.enableDisableAdsTemporary(true);
					mode = Consts.MODE_WAIT;
					waitCnt = 20;
					SetPause(true);
				}
				break;
        }
    }

    public int GetMode(){
        return mode;
    }

    /// <summary>
    /// Keeps at most one message object by destroying the previous one before instantiating the
    /// prefab at Resources path str under this object. The new message is turned 180 degrees about
    /// y and placed at the camera's x, height 2 and z -2 in local space, at half scale. Callers
    /// that need another placement move it afterwards.
    /// </summary>
    private void SetMessage(String str){
        if (message != null) {
            Destroy (message);
            message = null;
        }
        message = (GameObject) Instantiate (Resources.Load (str));
        message.transform.parent = this.transform;
        message.transform.localRotation = Quaternion.Euler (0, 180, 0);
        message.transform.localPosition = new Vector3 (mCamera.transform.position.x, 2, -2f);
        message.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        if (!message.active) {
            message.SetActiveRecursively (true);
        }
    }
    /// <summary>
    /// The tutorial object is initialised only the first time. tuto stays true after that, so a
    /// later round continues without initialising it again.
    /// </summary>
    private void InitTuto(){
        if(!tuto) mTuto.Init();
        tuto = true;
        myPlayer.SetState((int)PlayerState.ATTACK);
        rivalsPlayer.SetState((int)PlayerState.ATTACK);
    }

    /// <summary>
    /// Touch handling for attacks. Screen points are converted at a depth equal to the z distance
    /// from the camera to the rival's body, so they land on the fighters' plane. Hit boxes are ±1.5
    /// in x and ±0.6 in y around the rival's BODY and HEAD parts, with body tested first; e.g. a
    /// body at (1.5, 1.2) accepts x in (0, 3) and y in (0.6, 1.8). Always returns -1.
    /// </summary>
    public int UpdateController() {
        float rangeX = 1.5f;
        float rangeY = 0.6f;
        float limit = 1.5f;
		EL_InputManager.Touch touch = new EL_InputManager.Touch ();
        if(EL_InputManager.GetTouch(out touch)){            //最高優先でタッチ位置を反映
            Vector3 pos;
			// A new touch starts a swipe with no part recorded yet.
			if(touch.phase == TouchPhase.Began){
                pos = new Vector3 (touch.position.x, touch.position.y, rivalsPlayer.mParts[(int)PartsType.BODY].transform.position.z - mCamera.transform.position.z);
				pos = mCamera.ScreenToWorldPoint(pos);
                swipeStart = pos;
                if(LINE) mLR.SetPosition(0, pos);
                isSwipeEnable = true;
                swipeAttr = -1;
			}else if (touch.phase == TouchPhase.Moved && isSwipeEnable){
                pos = new Vector3 (touch.position.x, touch.position.y, rivalsPlayer.mParts[(int)PartsType.BODY].transform.position.z - mCamera.transform.position.z);
				pos = mCamera.ScreenToWorldPoint(pos);

                //離れた場所に移動したらタッチチェック
				Vector3 body = rivalsPlayer.mParts[(int)PartsType.BODY].transform.position;
				Vector3 head = rivalsPlayer.mParts[(int)PartsType.HEAD].transform.position;
                float dx = Mathf.Abs(swipeStart.x - pos.x);
                float dy = Mathf.Abs(swipeStart.y - pos.y);
                float dist = Mathf.Sqrt(Mathf.Pow(dx, 2) + Mathf.Pow(dy, 2));
                // Once the finger is more than limit (1.5 world units) from the start, one swipe
                // attack fires (second argument 1). It is aimed by the first match among: current
                // point on body, current point on head, start point on body, start point on head,
                // then a part passed over earlier. If none match, the swipe stays open for later
                // moves.
                if(dist > limit){   //移動の場合、直前にタッチしていた位置を優先
                    if(body.x - rangeX < pos.x && pos.x < body.x + rangeX && body.y - rangeY < pos.y && pos.y < body.y + rangeY){
                        myPlayer.SetAttack(0, 1);
                        isSwipeEnable = false;
                    }
                    else if(head.x - rangeX < pos.x && pos.x < head.x + rangeX && head.y - rangeY < pos.y && pos.y < head.y + rangeY){
                        myPlayer.SetAttack(1, 1);
                        isSwipeEnable = false;
                    }
                    else if(body.x - rangeX < swipeStart.x && swipeStart.x < body.x + rangeX && body.y - rangeY < swipeStart.y && swipeStart.y < body.y + rangeY){
                        myPlayer.SetAttack(0, 1);
                        isSwipeEnable = false;
                    }
                    else if(head.x - rangeX < swipeStart.x && swipeStart.x < head.x + rangeX && head.y - rangeY < swipeStart.y && swipeStart.y < head.y + rangeY){
                        myPlayer.SetAttack(1, 1);
                        isSwipeEnable = false;
                    }
                    else if(swipeAttr != -1){
                        myPlayer.SetAttack(swipeAttr, 1);
                        isSwipeEnable = false;
                    }
                }else{
                    if(body.x - rangeX < pos.x && pos.x < body.x + rangeX && body.y - rangeY < pos.y && pos.y < body.y + rangeY){
                        swipeAttr = 0;
                    }
                    else if(head.x - rangeX < pos.x && pos.x < head.x + rangeX && head.y - rangeY < pos.y && pos.y < head.y + rangeY){
                        swipeAttr = 1;
                    }
                }
                if(LINE) mLR.SetPosition(1, pos);
			}else if (touch.phase == TouchPhase.Ended){
                pos = new Vector3 (touch.position.x, touch.position.y, rivalsPlayer.mParts[(int)PartsType.BODY].transform.position.z - mCamera.transform.position.z);
                pos = mCamera.ScreenToWorldPoint(pos);
				Vector3 body = rivalsPlayer.mParts[(int)PartsType.BODY].transform.position;
				Vector3 head = rivalsPlayer.mParts[(int)PartsType.HEAD].transform.position;
                if(body.x - rangeX < pos.x && pos.x < body.x + rangeX && pos.y > body.y - rangeY && pos.y < body.y + rangeY){
					myPlayer.SetAttack(0, 0);
                    
				}else if(head.x - rangeX < pos.x && pos.x < head.x + rangeX && pos.y > head.y - rangeY && pos.y < head.y + rangeY){
					myPlayer.SetAttack(1, 0);
				}
                isSwipeEnable = false;
                if(LINE) mLR.SetPosition(1, pos);
            }
        }       
		return -1;
    }
    
    /// <summary>
    /// Starts a pan of CNT_MOVE ticks toward the fighters' midpoint, run in MODE_GAME or MODE_TUTO.
    /// E.g. midpoint x 3, camera x 0 and CNT_MOVE 10 give 0.3 units per tick.
    /// </summary>
    public void ChaseCamera(){
        cntMoveCamera = CNT_MOVE;
        distMoveCamera = ((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2 - mCamera.transform.position.x) / cntMoveCamera;
    }

    /// <summary>
    /// Starts the cutscene for pm. FixedUpdate then runs MODE_SPECIAL and returns to play after
    /// tick 45.
    /// </summary>
    public void SpecialCamera(PlayerManager pm){
        mPlayer1.OnPause();
        mPlayer2.OnPause();
        if(pm == myPlayer) exPlayer = 1;
        else exPlayer = 2;
        cntSpecialCamera = 0;
        camera_bk = new Vector3(mCamera.transform.position.x, mCamera.transform.position.y, mCamera.transform.position.z);
        mode = Consts.MODE_SPECIAL;
    }

    /// <summary>
    /// The overhead start pose is used only for the first fight during MODE_INIT, matching the
    /// MODE_CAMERA_WAIT shot. Otherwise the camera sits 6 units in front of the midpoint at height
    /// 2, looking straight along +z.
    /// </summary>
    public void InitCamera(){
        if(EL_Singleton<GameData>.GetInstance().crntFight == 0 && mode == Consts.MODE_INIT){       //ゲーム始め
            mCamera.transform.position = new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 16, 6);
            mCamera.transform.LookAt(new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 2, 0));
        }else{
            mCamera.transform.position = new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 2, -6);
            mCamera.transform.LookAt(new Vector3(mCamera.transform.position.x, mCamera.transform.position.y, mCamera.transform.position.z+1));
        }
    }

    /// <summary>
    /// Only a rival in the DOWN state triggers the 30-tick close-up.
    /// </summary>
    public void SetZoomCamera(){
        if(rivalsPlayer.GetState() == (int)PlayerState.DOWN){
            zoomCnt = FRAME_RATE;
        }
    }

    /// <summary>
    /// Halves the usual distance by using z -3 instead of -6, re-centred on the midpoint each tick.
    /// </summary>
    public void ZoomCamera(){
        mCamera.transform.position = new Vector3((mPlayer1.transform.position.x + mPlayer2.transform.position.x)/2, 2, -3);
    }

    public int SetPriority(int newPriority){
        priority = newPriority;
        return priority;
    }

    /// <summary>
    /// Backstep is accepted only during play. In the tutorial it is accepted only on the DEFFENCE
    /// and PLAY steps, where it also advances the page.
    /// </summary>
    public void OnPressedBS(){
        if(mode != Consts.MODE_GAME && mode != Consts.MODE_TUTO) return;
        if(mode == Consts.MODE_TUTO){
            if(mTuto.GetMode() != BattleTutorial.MODE_DEFFENCE && mTuto.GetMode() != BattleTutorial.MODE_PLAY) return;
            mTuto.OnPage1Pressed();
        }
        myPlayer.SetBackStep();
    }
    /// <summary>
    /// Pause button toggle, ignored while the tutorial is unfinished and outside play. Pausing
    /// turns ads on, pauses BGM, freezes both fighters, opens the menu's pause screen and removes
    /// tutorial UI. Resuming undoes the ads, BGM and fighter changes.
    /// </summary>
    public void OnPressedPause(){
        if(GameData.GetTutorialStatus() == GameData.TUTORIALSTATUS_NOTFINISHED) return;
        if(mode != Consts.MODE_GAME && mode != Consts.MODE_TUTO) return;
        OnPause = !OnPause;
        if(OnPause){
            Native.enableDisableAdsTemporary(true);
            SoundPool.PauseBGM();
            SoundPool.PlaySE("SELECT");
            mPlayer1.OnPause();
            mPlayer2.OnPause();
            EL_Singleton<MenuManager>.GetInstance().OnPressedPauseButton();
            mGameInfo.RemoveTuto();
        }else{
            Native.enableDisableAdsTemporary(false);
            SoundPool.ReplayBGM();
            mPlayer1.OnResume();
            mPlayer2.OnResume();
        }
    }
    /// <summary>
    /// Pausing here leaves BGM and the menu alone, while unpausing replays BGM.
    /// </summary>
    public void SetPause(bool flag){
        OnPause = flag;
        if(OnPause){
            Native.enableDisableAdsTemporary(true);
            mPlayer1.OnPause();
            mPlayer2.OnPause();
        }else{
            Native.enableDisableAdsTemporary(false);
            SoundPool.ReplayBGM();
            mPlayer1.OnResume();
            mPlayer2.OnResume();
        }
    }

    public bool IsOnPause(){
        return OnPause;
    }
    /// <summary>
    /// Builds the rival from the enemy's parts and shows its head icon in face slot 2. It then
    /// points the AI at the rival with the enemy's aiId.
    /// </summary>
    public void AttachEnemy(EnemyData data){
        enemyData = data;
        //op
        rivalsPlayer.GeneratePlayer(data.weapon, data.head, data.body, data.arm, data.leg);
        mGameInfo.SetFace(AbstractPartsData.getTextureDirectory(data.head.getPartsType()) + data.head.getPartsIconName(), 2);
        ai.SetAI(data.aiId);
		ai.SetPlayer (rivalsPlayer);
    }

    /// <summary>
    /// Stores playerData, which SetPlayersWeapon later rebuilds from. The head icon goes to face
    /// slot 1.
    /// </summary>
    public void SetPlayerData(PlayerData data){
        playerData = data;
        //op
        myPlayer.GeneratePlayer(playerData.weapon, playerData.head, playerData.body, playerData.arm, playerData.leg);
        mGameInfo.SetFace(AbstractPartsData.getTextureDirectory(playerData.head.getPartsType()) + playerData.head.getPartsIconName(), 1);
    }

    /// <summary>
    /// The ex button accepts the same states as normal input and sends attack type 2.
    /// </summary>
    public void OnP1ExPressed(){
        if(mode != Consts.MODE_GAME && mode != Consts.MODE_TUTO) return;
        int state = mPlayer1.GetState();
        if(state == (int)PlayerState.ATTACK || state == Consts.STATE_EXSTOP || state == Consts.STATE_GUARD || state == Consts.STATE_GUARD_SUCCESS || myPlayer.IsResevable()){
            myPlayer.SetAttack(0, 2);
        }
    }

    public bool IsEx(){
        if(exCnt != 0) return true;
        return false;
    }

    /// <summary>
    /// Round reset run from MODE_INIT. The timer becomes BattleTime * FRAME_RATE * 2 ticks (60
    /// gives 3600), pending camera moves are cleared, and the fighters are set to NONE at x -1.5
    /// and 1.5.
    /// </summary>
    public void InitGame(){
        ai.Init();
        myPlayer.init();
        rivalsPlayer.init();
        mGameInfo.init();
        
        time = BattleTime * FRAME_RATE * 2;    //時間[sec] * 30[frame/sec]
        cntMoveCamera = 0;
        zoomCnt = 0;
        myPlayer.SetState((int)PlayerState.NONE);
        rivalsPlayer.SetState((int)PlayerState.NONE);
        mPlayer1.transform.position = new Vector3(-1.5f, 0, 0);
        mPlayer2.transform.position = new Vector3(1.5f, 0, 0);
        InitCamera();
        isSwipeEnable = false;
        mGameInfo.DoUpdate();
    }
    /// <summary>
    /// Unpauses and sets MODE_INIT, so the next fixed step runs InitGame.
    /// </summary>
    public void PlayGame(){ //game started
        OnPause = false;
        mode = Consts.MODE_INIT;
    }

    //stage
    public void SetMap(int map){
    if(mMap != null){       //erase old map 
            Destroy (mMap);
            mMap = null;
        }
        mMap = (GameObject)Instantiate(Resources.Load("map/" + map));
        mMap.transform.parent = this.transform;
        mMap.transform.position = Vector3.zero;
        mMap.transform.localScale = Vector3.one;
    }
    
    //player
    public void SetPlayersWeapon(WeaponData weapon){
        // Rebuilds all of myPlayer's parts from the stored playerData.
        myPlayer.GeneratePlayer(playerData.weapon, playerData.head, playerData.body, playerData.arm, playerData.leg);
    }
    public void SetWeapon(WeaponData weapon){
        // This and the setters below each swap a single part on myPlayer.
        myPlayer.GenerateWeapon(weapon);
    }
    public void SetPlayersHead(HeadPartsData head){
        myPlayer.GenerateHead(head);
    }
    public void SetPlayersBody(BodyPartsData body){
        myPlayer.GenerateBody(body);
    }
    public void SetPlayersArm(ArmPartsData arm){
        myPlayer.GenerateArm(arm);
    }
    public void SetPlayersLeg(LegPartsData leg){
        myPlayer.GenerateLeg(leg);
    }

    //result
    private void InitResult(){
        waitCnt = RESULT_FRAME;
        if(myPlayer.GetHp() > rivalsPlayer.GetHp()){
            if(myPlayer.GetMaxHp() == myPlayer.GetHp()){
                SoundPool.PlaySE("EXCELLENT");
                SetMessage("Message/excellent");
            }else{
                SoundPool.PlaySE("KO");
                SetMessage("Message/KO");
            }
        }else{
  
            SetMessage("Message/lose");
        }
    }
    /// <summary>
    /// Uses HP percent and shows a tie as a loss, matching the MODE_TIME_UP decision.
    /// </summary>
    private void InitResultTimeup(){
        waitCnt = RESULT_FRAME;
        if(myPlayer.GetHpPercent() > rivalsPlayer.GetHpPercent()){
            SetMessage("Message/win");
        }else{
            SetMessage("Message/lose");
        }
    }

    //変数のゲッターセッター
    public int GetGameTime(){
        // Converts ticks to displayed seconds with integer division. time 3600 gives 60, and any
        // time below 60 gives 0, the point where MODE_GAME calls time up.
        return time / FRAME_RATE / 2;
    }

    public void SetParticle(Vector3 v){
    }

    public float GetWorldRange(){
        return worldRange;
    }

    public void PlayBgm(String bgmName){
        // Both respect the sound settings in GameData. PlaySe's id indexes mAudioSource, as the
        // SE_ constants 0 to 9 do.
        if(GameData.GetUseBGM()) SoundPool.PlayBGM(bgmName);
    }
    public void PlaySe(int id){
        if(GameData.GetUseSE())mAudioSource[id].Play();
    }
}
