/*
 * Runs one fighter in a two-fighter duel. It builds the body from a skeleton prefab plus weapon
 * and part models, derives combat stats from the part data, and steps a per-tick state machine.
 * Each DoUpdate call advances timers, movement and the current attack by one tick, reading hit
 * data from ArtData.Art and timed events from Scr.scr. Hits are resolved from the attacker's side:
 * at a hit frame it calls the rival's AddDamage or AddGuard, which change the rival's state, HP
 * and gauges. Input arrives through SetAttack, SetGuard and SetBackStep, and an attack requested
 * mid-action is held in a one-slot reservation. GeneratePlayer must run before init, because init
 * reads the stored part data and the Bone hierarchy.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	/// <summary>
	/// Indexes into mHitEffect that pick which effect object a hit, guard, crash, stun or special
	/// shows. SPECIAL is 8, so the Inspector array needs at least nine entries.
	/// </summary>
	private const int SLASH_L		= 0;
	private const int SLASH_S		= 1;
	private const int BLUNT_L		= 2;
	private const int BLUNT_S		= 3;
	private const int PIYORI		= 4;
	private const int GUARD			= 5;
	private const int CRASH			= 6;
	private const int BACKSTEP		= 7;
	private const int SPECIAL		= 8;
	
	/// <summary>
	/// Reservation states. NONE means a new SetAttack starts at once. OK opens a window in which
	/// the next request is queued instead. RESERVED means a request is waiting and any further ones
	/// are dropped. NONE also serves as the "no index/strength" value for reservIndex and
	/// reservStr.
	/// </summary>
	private const int RESERV_NONE	= -1;
	private const int RESERV_OK		= 0;
	private const int RESERVED		= 1;

	private const int AI_GUARD		= 0;
	private const int AI_ATTACK_HIGH	= 0;
	private const int AI_ATTACK_LOW	= 0;
	private const int AI_ATTACK_LIGHT = 0;

	/// <summary>
	/// Minimum x gap kept from the rival when scripted moves in UpdateScr push this fighter
	/// forward.
	/// </summary>
	public float MAAI = 1.5f;
	
	public Transform[]				mParts;
	/// <summary>
	/// Anchor transforms indexed by attack height. AddDamage and AddGuard place effects there, so
	/// every height value in ArtData must be a valid index.
	/// </summary>
	public Transform[]				HitEffectPoint;
	public PlayerManager			mRival;
	public GameObject				mModel;
	public GameObject				mGuard;
	public TrailRenderer			mTrailR;
	public TrailRenderer			mTrailL;
	public GameObject				EffectInvi;
	public float					mTraiTime;
	public GameObject				mShadow;

	/// <summary>
	/// Waist bone found in init. The aura effect is placed one unit above its current height.
	/// </summary>
	private Transform				vp;
	
	/// <summary>
	/// Ticks since the attack started, matched against Scr.scr entry frames. Unlike frame, it does
	/// not reset between hits of a multi-hit attack.
	/// </summary>
	private int scrFrame;
	/// <summary>
	/// Backstep countdown set to 15 by SetState. DoUpdate moves only while it is above 5, giving 9
	/// moving ticks (1.8 units) followed by 5 still ticks before idling.
	/// </summary>
	private int bsCnt;
	
	/// <summary>
	/// Instantiated skeleton. Every part model hangs under one of its named child paths, and every
	/// body animation plays on it.
	/// </summary>
	private GameObject				Bone = null;
	
	private Texture					TexWeapon = null;
	private Texture					TexWeaponUV = null;
	private GameObject				ModWeaponR = null;
	private GameObject				ModWeaponL = null;
	
	private Texture					TexHead;
	private GameObject				ModHead;
	
	private Texture					TexBody;
	private GameObject				ModBody;
	private GameObject				ModBodyDown;
	
	private Texture					TexArm;
	private GameObject				ModLeftShoulder;
	private GameObject				ModLeftArm;
	private GameObject				ModLeftHand;
	private GameObject				ModRightShoulder;
	private GameObject				ModRightArm;
	private GameObject				ModRightHand;

	private Texture					TexLeg;
	private GameObject				ModLeftLeg;
	private GameObject				ModLeftAnkle;
	private GameObject				ModLeftFoot;
	private GameObject				ModRightLeg;
	private GameObject				ModRightAnkle;
	private GameObject				ModRightFoot;
	
	private GameObject				HitEffect;
	public GameObject[]				mHitEffect;
	
	private GameSystem				gs;
	
	int[,] AI = new int[1,2];
	/// <summary>
	/// Clip names indexed [attr, str]. The row is the upper (0) or lower (1) attack and the column
	/// is strength 0, 1 or 2.
	/// </summary>
	string[,] ANIM_FILE = 
	{{"High1", "High2", "Special"},
		{"Low1", "Low2", null}
	};
	
	Color aColor = new Color(40, 0, 0, 0);
	
	private int			hp;
	private int			maxHp;
	private int			attack;
	private int			deffence;
	private int			def_slash;
	private int			def_blunt;
	private int			reservState;
	private int			reservIndex;
	private int			reservStr;
	/// <summary>
	/// Special gauge from 0 to 100. A strength-2 attack needs it full.
	/// </summary>
	private int			exGuage;
	
	/// <summary>
	/// The guard gauge drains while guarding, refills at other times, and absorbs blocked hits.
	/// Emptying it through AddGuard causes a crash.
	/// </summary>
	private int			maxGuard;
	private int			guardGauge;
	
	/// <summary>
	/// state holds a Consts.STATE_* value. currentAttack is the row in ArtData.Art and Scr.scr.
	/// atCnt counts hits done in this attack, and atIndex is the first column of the current hit's
	/// 10-column block.
	/// </summary>
	private int			state;
	private int			attr;
	private int			str;
	private int			currentAttack;
	private int			atCnt;
	private int			atIndex;
	
	/// <summary>
	/// Reach of the attack's first hit in world units. If the rival is farther away, SetAttack
	/// steps forward first.
	/// </summary>
	private float		atRange;
	
	
	/// <summary>
	/// frame counts ticks within the current hit. The hit lands at attackFrame and the segment ends
	/// at maxFrame.
	/// </summary>
	private int			frame;
	private int			attackFrame;
	private int			maxFrame;
	
	/// <summary>
	/// scrCnt is the next Scr.scr entry to check. moveCnt is the remaining ticks of a scripted
	/// move, and scrMove is the x distance covered per tick.
	/// </summary>
	private int			scrCnt;
	private int			moveCnt;
	private float 		scrMove;
	
	/// <summary>
	/// Remaining ticks of immunity to high, low or all hits, set by script entries. AddDamage
	/// ignores hits while the matching counter is positive.
	/// </summary>
	private int			m_HighCnt;
	private int			m_LowCnt;
	private int			m_AllCnt;
	
	/// <summary>
	/// Ticks each weapon trail stays visible before UpdateScr hides it.
	/// </summary>
	private int effCntR;
	private int effCntL;
	
	/// <summary>
	/// stunCnt counts ticks in the current stun or down state. stunMaxCnt is that state's length.
	/// stunMoveCnt is the number of knockback ticks left.
	/// </summary>
	private int			stunCnt;
	private int			stunMaxCnt;
	private int			stunMoveCnt;
	
	private WeaponData		mWeapon;
	private HeadPartsData	mHead;
	private BodyPartsData	mBody;
	private ArmPartsData	mArm;
	private LegPartsData	mLeg;
	
	/// <summary>
	/// Weapon class from 0 to 5, mapped from WeaponData.type. It selects the block of attack rows
	/// and the two-handed weapon handling.
	/// </summary>
	private int				idType;
	
	/// <summary>
	/// Half-width of the arena. Back steps and stun knockback clamp x to ±worldRange.
	/// </summary>
	private float			worldRange;
	
	/// <summary>
	/// Set for the local player when a boost is used. It keeps the aura shown, pins the special
	/// gauge at 100, and stops a special from emptying it.
	/// </summary>
	private bool			inviFlag;
	
	// Use this for initialization
	private void Awake () {
		gs = EL_Singleton<GameSystem>.GetInstance();
		
		// All effects start hidden. State changes and hits show them later.
		for(int i = 0; i < mHitEffect.Length; i++) {
			mHitEffect[i].SetActiveRecursively(false);
		}
		mGuard.SetActiveRecursively(false);
		
		EffectInvi.SetActiveRecursively(false);
		
		mShadow.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Resets the fighter for a round. It reads mHead, mBody, mArm, mLeg, mWeapon and Bone, so
	/// GeneratePlayer must have run first.
	/// </summary>
	public void init() {
		gs = EL_Singleton<GameSystem>.GetInstance();
		SetState(Consts.STATE_WAIT);
		maxHp = mHead.hp + mBody.hp + mArm.hp + mLeg.hp;
		maxGuard = mHead.barrier + mBody.barrier + mArm.barrier + mLeg.barrier;
		attack = mWeapon.atk;
		deffence = mHead.def + mBody.def + mArm.def + mLeg.def;
		// Slash and blunt resistance are averages over the four parts and act as percent
		// multipliers in AddDamage. For example, parts of 80, 90, 100 and 110 give 95.
		def_slash = (mHead.def_slash + mBody.def_slash + mArm.def_slash + mLeg.def_slash) / 4;
		def_blunt = (mHead.def_blunt + mBody.def_blunt + mArm.def_blunt + mLeg.def_blunt) / 4;
		
		// Only the second player gets the enemy bonuses added on top of its parts.
		if(this == gs.mPlayer2) {
			maxHp += gs.enemyData.hp;
			attack += gs.enemyData.atk;
			deffence += gs.enemyData.def;
		}
		
		hp = maxHp;
		guardGauge = maxGuard;
		exGuage = 0;
		
		initReserve();
		
		worldRange = gs.GetWorldRange();
		
		vp = Bone.transform.Find("chr_null/Waist").transform;
		
		inviFlag = false;
		// The aura is cleared first and shown again only for a local player who used a boost.
		if(EffectInvi.active) {
			EffectInvi.SetActiveRecursively(false);
		}
		mShadow.SetActiveRecursively(true);
		if(gs.myPlayer == this && GameData.getIsBoostUsed()) {
			inviFlag = true;
			SetOra();
		}
		
		InitScr();
	}
	
	/// <summary>
	/// Shows the looping aura at half speed at the fighter's x, one unit above the waist and one
	/// unit toward negative z. Its rotation is reset so it is not turned with the fighter.
	/// </summary>
	public void SetOra() {
		if(!EffectInvi.active) {
			EffectInvi.SetActiveRecursively(true);
		}
		EffectInvi.animation["EffectLoop"].speed = 0.5f;
		if(!EffectInvi.animation.isPlaying) {
			EffectInvi.animation.Play("EffectLoop");
		}
		EffectInvi.transform.rotation = Quaternion.identity;
		EffectInvi.transform.position = new Vector3(transform.position.x, vp.position.y + 1f, transform.position.z - 1f);
	}
	public void DelOra() {
		if(EffectInvi.active) {
			EffectInvi.SetActiveRecursively(false);
		}
	}
	
	private void initReserve() {
		reservState = RESERV_NONE;
		reservStr = RESERV_NONE;
		reservIndex = RESERV_NONE;
	}
	
	/// <summary>
	/// Advances this fighter by one tick and returns the resulting state. Every counter below
	/// changes by one per call.
	/// </summary>
	public int DoUpdate () {
		if(state != Consts.STATE_GUARD) {
			// Outside guarding, the gauge refills by maxGuard/400 per tick, with at least 1. For
			// example, 1000 refills 2 per tick and 300 refills 1 per tick, clamped at maxGuard.
			if(guardGauge < maxGuard) {
				int refill = maxGuard * 1 / 400;
				if(refill < 1) {
					guardGauge ++;
				}else{
					guardGauge += refill;
				}
				if(guardGauge > maxGuard) {
					guardGauge = maxGuard;
				}
			}
			// The guard shield stays visible only while a block is being absorbed.
			if(state != Consts.STATE_GUARD_SUCCESS) {
				mGuard.SetActiveRecursively(false);
			}
		}
		// The aura is hidden while down or lost. Otherwise it follows the fighter while boosted or
		// during a special (str 2), and boosting keeps exGuage full.
		if(state == Consts.STATE_DOWN || state == Consts.STATE_LOSE) {
			if(EffectInvi.active) {
				EffectInvi.SetActiveRecursively(false);
			}
		}else if(inviFlag || str == 2) {
			if(inviFlag) {
				exGuage = 100;
			}
			if(!EffectInvi.active) {
				EffectInvi.SetActiveRecursively(true);
			}
			EffectInvi.transform.rotation = Quaternion.identity;
			EffectInvi.transform.position = new Vector3(transform.position.x, vp.position.y + 1f, transform.position.z - 1f);
			EffectInvi.animation["EffectLoop"].speed = 0.5f;
			if(!EffectInvi.animation.isPlaying) {
				EffectInvi.animation.Play("EffectLoop");
			}
		}
		switch(state) {
		// Steps 0.4 per tick toward the rival until within the attack's reach. It then fires the
		// queued attack, or idles and clears the queue if none was queued.
		case Consts.STATE_MOVE_F:
			if(Mathf.Abs(mRival.transform.position.x - transform.position.x) > atRange) {
				if(transform.position.x > mRival.transform.position.x) {
					transform.position += Vector3.left * 0.4f;
				}else{
					transform.position += Vector3.right * 0.4f;
				}
			}else{
				if(reservState == RESERVED) {
					reservState = RESERV_NONE;
					SetAttack(reservIndex, reservStr);
				}else{
					SetState(Consts.STATE_IDLE);
					initReserve();
				}
				gs.ChaseCamera();
			}
			break;
		// The first decrement leaves 14, so movement runs while bsCnt goes from 14 down to 6. The
		// step is away from the rival. Adding (worldRange - x) sets x exactly onto the edge.
		case Consts.STATE_MOVE_B:
			bsCnt --;
			if(bsCnt > 5) {
				if(transform.position.x > mRival.transform.position.x) {
					transform.position += Vector3.right * 0.2f;
					if(transform.position.x > worldRange) {
						transform.position += Vector3.right *(worldRange - transform.position.x);
					}
				}else{
					transform.position += Vector3.right * -0.2f;
					if(transform.position.x < -worldRange) {
						transform.position += Vector3.right *(-worldRange - transform.position.x);
					}
				}
				gs.ChaseCamera();
			}else if(bsCnt <= 0){
				SetState(Consts.STATE_IDLE);
				if(reservState == RESERVED) {
					reservState = RESERV_NONE;
					SetAttack(reservIndex, reservStr);
				}else{
					initReserve();
				}
			}
			break;
		// Counts down the guard stun that AddGuard set. The local player goes back to guarding if
		// UpdateButton returns 1. The opponent always idles.
		case Consts.STATE_GUARD_SUCCESS:
			stunMaxCnt --;
			if(stunMaxCnt <= 0) {
				stunMaxCnt = 0;
				if(this == gs.myPlayer) {
					if(gs.mGameInfo.UpdateButton() == 1) {
						SetState(Consts.STATE_GUARD);
					}else{
						SetState(Consts.STATE_IDLE);
					}
				}else{
					SetState(Consts.STATE_IDLE);
				}
			}
			break;
		// Crash lasts the 90 ticks that AddGuard sets.
		case Consts.STATE_CRASH:
			stunMaxCnt --;
			if(stunMaxCnt <= 0) {
				stunMaxCnt = 0;
				SetState(Consts.STATE_IDLE);
			}
			break;
		case Consts.STATE_GUARD:
			// Guarding drains maxGuard/200 per tick with integer division. For example, 1000
			// drains 5. At zero the shield is hidden but the state stays GUARD.
			guardGauge -= maxGuard * 1 / 200;
			if(guardGauge < 0) {
				guardGauge = 0;
				mGuard.SetActiveRecursively(false);
			}
			break;
		case Consts.STATE_GUARD_FAILD:
			break;
		case Consts.STATE_STUN1:
		case Consts.STATE_STUN2:
			// During knockback each tick pushes 0.1 away from the rival and returns early, so the
			// end check waits until knockback is over. For example, stunMaxCnt 2 with stunMoveCnt
			// 3 gives three moving ticks and an idle on the fourth.
			stunCnt ++;
			stunMoveCnt --;
			if(stunMoveCnt >= 0) {
				if(transform.position.x < mRival.transform.position.x) {
					transform.position += Vector3.right * -0.1f;
					if(transform.position.x < -worldRange) {
						transform.position += Vector3.right * (-worldRange - transform.position.x);
					}
					return state;
				}else{
					transform.position += Vector3.right * 0.1f;
					if(transform.position.x > worldRange) {
						transform.position += Vector3.right * (worldRange - transform.position.x);
					}
					return state;
				}
			}
			// Stuns longer than 20 ticks switch to the Crash clip and show the dizzy effect above
			// the head.
			if(stunCnt > 20) {
				Bone.animation.CrossFade("Crash");
				mHitEffect[PIYORI].gameObject.SetActiveRecursively(true);
				mHitEffect[PIYORI].animation["EffectLoop"].speed = 0.25f;
				if(!mHitEffect[PIYORI].animation.isPlaying){
					mHitEffect[PIYORI].animation.Play("EffectLoop");
				}
				mHitEffect[PIYORI].transform.parent = transform;
				mHitEffect[PIYORI].transform.localPosition = new Vector3(0, 3.5f, 0);
			}
			if(stunCnt >= stunMaxCnt) {
				stunCnt = 0;
				SetState(Consts.STATE_IDLE);
			}
			break;
		case Consts.STATE_DOWN:
			// A fixed 70-tick sequence: a sound at tick 20, the stand-up clip at 40, then idle.
			stunCnt ++;
			if(stunCnt == 20) {
				gs.PlaySe(GameSystem.SE_DOWN);
			}else if(stunCnt == 40) {
				Bone.animation.Play("StandUp");
			}
			if(stunCnt >= 70) {
				SetState(Consts.STATE_IDLE);
				stunCnt = 0;
				stunMaxCnt = 0;
			}
			break;
		case Consts.STATE_ATTACK:
		case Consts.STATE_ATTACK_SUCCESS:
		case Consts.STATE_ATTACK_FAILED:
		case 8:
			// Each hit runs frame 1 to maxFrame. The hit resolves at attackFrame, and at maxFrame
			// the next 10-column hit block loads or the attack ends.
			frame ++;
			UpdateScr();
			if(frame == attackFrame) {
				// On the last hit's attack frame the reservation window opens, so a request during
				// recovery is queued rather than dropped.
				if(atCnt == ArtData.Art[currentAttack, 0] - 1){
					initReserve();
					reservState = RESERV_OK;
				}
				// Column +8 is the hit's reach in tenths of a unit. Out of reach, the hit whiffs
				// and the state stays ATTACK.
				if(Mathf.Abs(mRival.transform.position.x - transform.position.x) > ArtData.Art[currentAttack, atIndex + 8] / 10f) {
					break;
				}
				int rivalState = mRival.GetState();
				if(rivalState == Consts.STATE_DOWN || rivalState == Consts.STATE_LOSE) {
					break;
				}
				// A guarding rival takes guard damage of weapon atk × column +1 / 100, with at
				// least 1. For example, atk 120 and 50 give 60. The attacker gains 1 special
				// point.
				if(rivalState == Consts.STATE_GUARD || rivalState == Consts.STATE_GUARD_SUCCESS) {
					state = Consts.STATE_ATTACK_FAILED;
					int guard = mWeapon.atk * ArtData.Art[currentAttack, atIndex + 1] / 100;
					if(guard < 1) {
						guard = 1;
					}
					mRival.AddGuard(guard, ArtData.Art[currentAttack, atIndex + 5], ArtData.Art[currentAttack, atIndex + 2]);
					AddEx(1);
				}else{
					state = Consts.STATE_ATTACK_SUCCESS;
					// The arguments are column +0 as damage percent, +2 height, +6 hit stun, +7
					// counter stun and +9 damage type. Column +0 is passed again as power, which
					// picks the hit effect size.
					mRival.AddDamage(attack, 
					                 ArtData.Art[currentAttack, atIndex], 
					                 ArtData.Art[currentAttack, atIndex + 2],
					                 ArtData.Art[currentAttack, atIndex + 6],
					                 ArtData.Art[currentAttack, atIndex + 7],
					                 ArtData.Art[currentAttack, atIndex + 9],
					                 ArtData.Art[currentAttack, atIndex]
					                 );
					// Once the rival has lost, no queued attack should follow.
					if(mRival.GetState() == Consts.STATE_LOSE){
						initReserve();
					}
				}
			}else if(frame == maxFrame) {
				// Moving atIndex by 10 selects the next hit's block. The state is set directly,
				// not through SetState, so the attack clip keeps playing instead of restarting.
				frame = 0;
				atCnt ++;
				if(atCnt < ArtData.Art[currentAttack, 0]) {
					atIndex += 10;
					attackFrame = ArtData.Art[currentAttack, atIndex + 3];
					maxFrame = attackFrame + ArtData.Art[currentAttack, atIndex + 4];
					state = Consts.STATE_ATTACK;
					// Twin-weapon and glove types (idType 4 and 5) get their left trail widened
					// again for the next hit.
					if(idType == 4 || idType == 5) {
						mTrailL.time = mTraiTime;
						mTrailL.startWidth = 1f;
						mTrailL.endWidth = 1f;
					}
				}else{
					// After the final hit the fighter idles, then launches a queued attack if
					// there is one.
					SetState(Consts.STATE_IDLE);
					if(reservState == RESERVED) {
						reservState = RESERV_NONE;
						SetAttack(reservIndex, reservStr);
					}else{
						initReserve();
					}
				}
			}
			break;
		}
		return state;
	}
	
	public float GetHpPercent() {
		// Ratio of current to maximum HP, from 0 to 1.
		return (float)hp / maxHp;
	}
	
	/// <summary>
	/// Starts or queues an attack. index is the upper (0) or lower (1) row, and st is the strength
	/// 0, 1 or 2.
	/// </summary>
	public void SetAttack(int index, int st) {
		// In tutorial mode, each mode lets only one index and strength combination through and
		// silently drops the rest.
		if(gs.tuto){
			if(gs.mTuto.GetMode()==BattleTutorial.MODE_UP_TOUCH){
				if(index!=0||st!=0){
					return;
				}
			}else if(gs.mTuto.GetMode()==BattleTutorial.MODE_UP_SWIPE){
				if(index!=0||st!=1){
					return;
				}
			}else if(gs.mTuto.GetMode()==BattleTutorial.MODE_LOW_TOUCH){
				if(index!=1||st!=0){
					return;
				}
			}else if(gs.mTuto.GetMode()==BattleTutorial.MODE_LOW_SWIPE){
				if(index!=1||st!=1){
					return;
				}
			}else if(gs.mTuto.GetMode()==BattleTutorial.MODE_SPECIAL){
				if(st!=2){
					return;
				}
			}
		}
		
		// A special needs a full gauge, and nothing starts while the rival is down.
		if(st == 2 && exGuage < 100) {
			return;
		}
		if(mRival.GetState() == Consts.STATE_DOWN) {
			return;
		}
		if(index == RESERV_NONE) {
			return;
		}
		// One queued attack at most. Inside an open window the request is stored and started later
		// by DoUpdate.
		if(reservState == RESERVED) {
			return;
		}
		if(reservState == RESERV_OK) {
			reservState = RESERVED;
			reservIndex = index;
			reservStr = st;
			return;
		}
		
		attr = index;
		str = st;
		// Each weapon type owns five consecutive rows: attr + 2·str gives 0 to 3 for strengths 0
		// and 1, and 4 for an upper special. For example, a hammer (2) with a lower strength-1
		// attack uses row 1 + 2 + 10 = 13.
		currentAttack = attr + str * 2 + 5 * idType;
		// Column 9 is the first hit's reach (block start 1 plus offset 8), in tenths.
		atRange = ArtData.Art[currentAttack, 9] / 10f;
		// Too far away: the fighter steps forward and queues this same attack, and DoUpdate starts
		// it on arrival.
		if(Mathf.Abs(mRival.transform.position.x - transform.position.x) > atRange){
			SetState(Consts.STATE_MOVE_F);
			reservState = RESERVED;
			reservIndex = index;
			reservStr = st;
			return;
		}
		if(gs.tuto){
			if(gs.mTuto.GetMode()==BattleTutorial.MODE_UP_TOUCH){
				gs.mTuto.OnPage1Pressed();
			}else if(gs.mTuto.GetMode()==BattleTutorial.MODE_UP_SWIPE){
				gs.mTuto.OnPage1Pressed();
			}else if(gs.mTuto.GetMode()==BattleTutorial.MODE_LOW_TOUCH){
				gs.mTuto.OnPage1Pressed();
			}else if(gs.mTuto.GetMode()==BattleTutorial.MODE_LOW_SWIPE){
				gs.mTuto.OnPage1Pressed();
			}else if(gs.mTuto.GetMode()==BattleTutorial.MODE_SPECIAL){
				gs.mTuto.delPointer();
				gs.mTuto.OnPage1Pressed();
			}
		}

		frame = 0;
		scrFrame = 0;
		atCnt = 0;
		// Hit blocks start at column 1, after the hit count in column 0.
		atIndex = 1;
		attackFrame = ArtData.Art[currentAttack, atIndex + 3];
		maxFrame = attackFrame + ArtData.Art[currentAttack, atIndex + 4];
		SetState(Consts.STATE_ATTACK);
		scrCnt = 0;
		moveCnt = 0;
		m_HighCnt = 0;
		m_LowCnt = 0;
		m_AllCnt = 0;
		
		// A special empties the gauge unless boosted. It plays the special camera and effect and
		// drops the aura, which DoUpdate shows again while str is 2.
		if(str == 2){
			if(!inviFlag){
				exGuage = 0;
			}
			gs.PlaySe(GameSystem.SE_SPECIAL);
			gs.SpecialCamera(this);
			mHitEffect[SPECIAL].SetActiveRecursively(true);
			mHitEffect[SPECIAL].transform.parent = transform;
			mHitEffect[SPECIAL].transform.localPosition = new Vector3(0f, 1.5f, -1.5f);
			mHitEffect[SPECIAL].transform.localRotation = Quaternion.identity;
			mHitEffect[SPECIAL].animation["EffectOnce"].speed = 0.5f;
			if(!mHitEffect[SPECIAL].animation.isPlaying){
				mHitEffect[SPECIAL].animation.Play();
			}
			DelOra();
		}
	}
	
	public int GetCurrentHit() {
		// Gives a zero-based hit number from the block start. For example, 1 gives 0 and 11 gives
		// 1.
		return atIndex / 10;
	}
	
	public int GetTotalHit() {
		return ArtData.Art[currentAttack, 0];
	}
	
	public int GetAttackFrame() {
		return attackFrame;
	}
	
	public int GetFrame() {
		return frame;
	}
	
	public int GetMaxFrame() {
		return maxFrame;
	}
	
	public int GetIdType() {
		return idType;
	}

	/// <summary>
	/// Freezes whatever clip the current state plays by setting its speed to 0.
	/// </summary>
	public void OnPause() {
		switch(state) {
		case Consts.STATE_WAIT:
		case Consts.STATE_IDLE:
			Bone.animation["Idle"].speed = 0f;
			break;
			
		case Consts.STATE_STUN1:
			Bone.animation["Stun1"].speed = 0f;
			break;
			
		case Consts.STATE_STUN2:
			Bone.animation["Stun2"].speed = 0f;
			break;
			
		case Consts.STATE_LOSE:
		case Consts.STATE_DOWN:
			Bone.animation["Down"].speed = 0f;
			break;
			
		case Consts.STATE_ATTACK:
		case Consts.STATE_ATTACK_SUCCESS:
		case Consts.STATE_ATTACK_FAILED:
			Bone.animation[ANIM_FILE[attr, str]].speed = 0f;
			break;
			
		case Consts.STATE_EXSTOP:
			Bone.animation["Special"].speed = 0f;
			break;
			
		case Consts.STATE_GUARD:
		case Consts.STATE_GUARD_SUCCESS:
			Bone.animation["Guard"].speed = 0f;
			break;
		case Consts.STATE_MOVE_F:
			Bone.animation["FStep"].speed = 0f;
			break;
		case Consts.STATE_MOVE_B:
			Bone.animation["BStep"].speed = 0f;
			break;
		case Consts.STATE_CRASH:
			Bone.animation["Crash"].speed = 0f;
			break;
		}
	}
	/// <summary>
	/// Restores the speeds that SetState uses, with Idle at half speed, then reapplies the boost
	/// aura.
	/// </summary>
	public void OnResume() {
		switch(state) {
		case Consts.STATE_WAIT:
		case Consts.STATE_IDLE:
			Bone.animation["Idle"].speed = 0.5f;
			break;
		case Consts.STATE_STUN1:
			Bone.animation["Stun1"].speed = 1f;
			break;
		case Consts.STATE_STUN2:
			Bone.animation["Stun2"].speed = 1f;
			break;
		case Consts.STATE_LOSE:
		case Consts.STATE_DOWN:
			Bone.animation["Down"].speed = 1f;
			break;
		case Consts.STATE_ATTACK:
		case Consts.STATE_ATTACK_SUCCESS:
		case Consts.STATE_ATTACK_FAILED:
			Bone.animation[ANIM_FILE[attr, str]].speed = 1f;
			break;
		case Consts.STATE_EXSTOP:
			Bone.animation["Special"].speed = 1f;
			break;
		case Consts.STATE_GUARD:
		case Consts.STATE_GUARD_SUCCESS:
			Bone.animation["Guard"].speed = 1f;
			break;
		case Consts.STATE_MOVE_F:
			Bone.animation["FStep"].speed = 1f;
			break;
		case Consts.STATE_MOVE_B:
			Bone.animation["BStep"].speed = 1f;
			break;
		case Consts.STATE_CRASH:
			Bone.animation["Crash"].speed = 1f;
			break;
		}
		inviFlag = false;
		if(gs.myPlayer == this && GameData.getIsBoostUsed()) {
			inviFlag = true;
			SetOra();
		}
	}
	
	/// <summary>
	/// Clears script timers, trails and immunity windows. scrCnt is not reset here, only in
	/// SetAttack.
	/// </summary>
	public void InitScr() {
		scrFrame = 0;
		moveCnt = 0;
		effCntR = 0;
		effCntL = 0;
		m_HighCnt = 0;
		m_AllCnt = 0;
		m_LowCnt = 0;
		
	}
	
	/// <summary>
	/// Runs one tick of the attack script. Countdowns come first, then every Scr.scr entry whose
	/// frame equals scrFrame fires. Entries are [type, frame, value, duration].
	/// </summary>
	public void UpdateScr() {
		scrFrame ++;
		if(moveCnt > 0) {
			moveCnt --;
			// Player 1 moves toward +x and the other fighter toward -x, never closer than MAAI to
			// the rival. For example, with the rival at 5, a player 1 moving from 3.3 to 3.8 is
			// pulled back to 3.5.
			if(gs.mPlayer1 == this) {
				transform.position += Vector3.right * scrMove;
				if(transform.position.x > mRival.transform.position.x - MAAI) {
					transform.position -= Vector3.right * (transform.position.x - (mRival.transform.position.x - MAAI));
				}
			}else{
				transform.position += Vector3.right * -scrMove;
				if(transform.position.x < mRival.transform.position.x + MAAI) {
					transform.position += Vector3.left * (transform.position.x - (mRival.transform.position.x + MAAI));
				}
			}
			gs.ChaseCamera();
		}
		// When a trail's count reaches zero, it is collapsed to zero width and time, then hidden.
		if(effCntR > 0) {
			effCntR --;
			if(effCntR == 0) {
				mTrailR.time = 0f;
				mTrailR.startWidth = 0f;
				mTrailR.endWidth = 0f;
				mTrailR.gameObject.SetActiveRecursively(false);
			}
		}
		if(effCntL > 0) {
			effCntL --;
			if(effCntL == 0) {
				mTrailL.time = 0f;
				mTrailL.startWidth = 0f;
				mTrailL.endWidth = 0f;
				mTrailL.gameObject.SetActiveRecursively(false);
			}
		}
		
		if(m_HighCnt > 0) {
			m_HighCnt --;
		}
		if(m_AllCnt > 0){
			m_AllCnt --;
		}
		if(m_LowCnt > 0) {
			m_LowCnt --;
		}
		// Past the last entry only the countdowns above run.
		if(scrCnt >= Scr.scr[currentAttack].Length) {
			return;
		}
		// Only the entry at scrCnt is compared, so entries must be sorted by frame. The loop lets
		// several entries share one frame.
		while(scrFrame == Scr.scr[currentAttack][scrCnt][1]) {
			switch(Scr.scr[currentAttack][scrCnt][0]) {
			// Type 2 is a move: value/100 per tick for duration ticks.
			case 2:
				moveCnt = Scr.scr[currentAttack][scrCnt][3];
				scrMove = Scr.scr[currentAttack][scrCnt][2] / 100f;
				break;
			// Types 4 and 3 show the right and left trails for duration ticks. Types 5, 6 and 7
			// open high, low or full immunity windows.
			case 4:
				effCntR = Scr.scr[currentAttack][scrCnt][3];
				mTrailR.time = mTraiTime;
				mTrailR.startWidth = 1f;
				mTrailR.endWidth = 1f;
				mTrailR.gameObject.SetActiveRecursively(true);
				break;
			case 3:
				effCntL = Scr.scr[currentAttack][scrCnt][3];
				mTrailL.time = mTraiTime;
				mTrailL.startWidth = 1f;
				mTrailL.endWidth = 1f;
				mTrailL.gameObject.SetActiveRecursively(true);
				break;
			case 5:
				m_HighCnt = Scr.scr[currentAttack][scrCnt][3];
				break;
			case 6:
				m_LowCnt = Scr.scr[currentAttack][scrCnt][3];
				break;
			case 7:
				m_AllCnt = Scr.scr[currentAttack][scrCnt][3];
				break;
			}
			scrCnt ++;
			if(scrCnt >= Scr.scr[currentAttack].Length) {
				break;
			}
		}
	}
	
	public bool IsResevable() {
		return reservState == RESERV_OK;
	}
	
	/// <summary>
	/// Backsteps start only from idle and only within 6 units of the rival. The open window lets an
	/// attack pressed mid-step fire when it ends.
	/// </summary>
	public void SetBackStep() {
		if(state != Consts.STATE_IDLE) {
			return;
		}
		if(Mathf.Abs(mRival.transform.position.x - transform.position.x) > 6f) {
			return;
		}
		SetState(Consts.STATE_MOVE_B);
		initReserve();
		reservState = RESERV_OK;
	}
	
	/// <summary>
	/// The weapon must come first, because GenerateWeapon creates Bone and every other part
	/// attaches under it.
	/// </summary>
	public void GeneratePlayer(WeaponData weapon, HeadPartsData head, BodyPartsData body, ArmPartsData arm, LegPartsData leg) {
		GenerateWeapon(weapon);
		GenerateHead(head);
		GenerateBody(body);
		GenerateArm(arm);
		GenerateLeg(leg);
		Bone.animation.Stop();
	}
	
	/// <summary>
	/// Replaces Bone with the sword skeleton, parented under mModel with a reset transform.
	/// </summary>
	private void GenerateBone(int model) {
		if(Bone != null) {
			Destroy(Bone);
			Bone = null;
		}
		Bone = (GameObject)Instantiate(Resources.Load("bone/sword"));
		Bone.transform.parent = mModel.transform;
		Bone.transform.localPosition = Vector3.zero;
		Bone.transform.localRotation = Quaternion.identity;
		Bone.transform.localScale = Vector3.one;
	}
	
	public void GenerateWeapon(WeaponData data) {
		mWeapon = data;
		Debug.Log("model:" + data.weaponmodel_id);
		// The trails are moved to the root before anything is destroyed. Destroying a GameObject
		// also destroys its children, and the trails may still hang under the old weapon.
		mTrailL.transform.parent = transform;
		mTrailR.transform.parent = transform;
		
		if(Bone != null) {
			Destroy(Bone);
			Bone = null;
		}
		
		switch(data.type) {
		case "sword":
			idType = 0;
			break;
		case "bigsword":
			idType = 1;
			break;
		case "hammer":
			idType = 2;
			break;
		case "club":
			idType = 3;
			break;
		case "twinsword":
			idType = 4;
			break;
		case "glove":
			idType = 5;
			break;
		}
		// The skeleton prefab is chosen by weapon type, so each type has its own bone set and
		// clips.
		Bone = (GameObject)Instantiate(Resources.Load("bone/" + data.type));
		Bone.transform.parent = mModel.transform;
		Bone.transform.localPosition = Vector3.zero;
		Bone.transform.localRotation = Quaternion.identity;
		Bone.transform.localScale = Vector3.one;
		
		if(ModWeaponR != null) {
			Destroy(ModWeaponR);
			ModWeaponR = null;
		}
		if(ModWeaponL != null) {
			Destroy(ModWeaponL);
			ModWeaponL = null;
		}
		Debug.Log("texture:" + data.texture_id);
		TexWeapon = (Texture)Resources.Load("weapon_texture/" + data.texture_id, typeof(Texture));
		// Twin-weapon and glove types load separate _Right and _Left models, and the textured
		// child carries the same suffix.
		if(idType == 4 || idType == 5) {
			ModWeaponR = (GameObject)Instantiate(Resources.Load("weapon/" + data.weaponmodel_id + "_Right"));
			ModWeaponR.transform.Find(data.weaponmodel_id + "_Right").renderer.material.mainTexture = TexWeapon;
		}else{
			ModWeaponR = (GameObject)Instantiate(Resources.Load("weapon/" + data.weaponmodel_id));
			ModWeaponR.transform.Find(data.weaponmodel_id).renderer.material.mainTexture = TexWeapon;
		}
		ModWeaponR.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/RightHand/L_RightWeapon");
		ModWeaponR.transform.localPosition = Vector3.zero;
		ModWeaponR.transform.localRotation = Quaternion.identity;
		ModWeaponR.transform.localScale = new Vector3(1f, 1f, 1f);
		// The bigsword model names its trail anchor L_Effct, and the other types use L_Effect.
		if(idType == 1){
			mTrailR.transform.parent = ModWeaponR.transform.Find("L_Effct");
			mTrailR.transform.localPosition = Vector3.zero;
			mTrailR.transform.localRotation = Quaternion.identity;
			mTrailR.transform.localScale = Vector3.one;
			mTrailR.time = 0f;
		}else{
			mTrailR.transform.parent = ModWeaponR.transform.Find("L_Effect");
			mTrailR.transform.localPosition = Vector3.zero;
			mTrailR.transform.localRotation = Quaternion.identity;
			mTrailR.transform.localScale = Vector3.one;
			mTrailR.time = 0f;
		}
		
		// The club carries a second trail anchor on the same right-hand model.
		if(idType == 3){
			mTrailL.transform.parent = ModWeaponR.transform.Find("L_Effect2");
			mTrailL.transform.localPosition = Vector3.zero;
			mTrailL.transform.localRotation = Quaternion.identity;
			mTrailL.transform.localScale = Vector3.one;
			mTrailL.time = 0f;
		}
		
		if(idType == 4 || idType == 5) {
			ModWeaponL = (GameObject)Instantiate(Resources.Load("weapon/" + data.weaponmodel_id + "_Left"));
			ModWeaponL.transform.Find(data.weaponmodel_id + "_Left").renderer.material.mainTexture = TexWeapon;
			ModWeaponL.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/LeftHand/L_Leftweapon");
			ModWeaponL.transform.localPosition = Vector3.zero;
			ModWeaponL.transform.localRotation = Quaternion.identity;
			ModWeaponL.transform.localScale = new Vector3(1f, 1f, 1f);
			mTrailL.transform.parent = ModWeaponL.transform.Find("L_Effect");
			mTrailL.transform.localPosition = Vector3.zero;
			mTrailL.transform.localRotation = Quaternion.identity;
			mTrailL.transform.localScale = Vector3.one;
			mTrailL.time = 0f;
		}
		// This model gets a second material with a UV texture, scrolled by a shared UV clip on
		// both hands.
		if(data.weaponmodel_id.Equals("Model_twinsword03")) {
			TexWeaponUV = (Texture)Resources.Load("weapon_texture/" + data.texture_id + "_uv", typeof(Texture));
			ModWeaponR.transform.Find(data.weaponmodel_id + "_Right").renderer.materials[1].mainTexture = TexWeaponUV;
			ModWeaponL.transform.Find(data.weaponmodel_id + "_Left").renderer.materials[1].mainTexture = TexWeaponUV;
			
			AnimationClip pClip = (AnimationClip)Resources.Load("weapon/UV", typeof(AnimationClip));
			ModWeaponR.animation.AddClip(pClip, "UV");
			ModWeaponL.animation.AddClip(pClip, "UV");
			ModWeaponR.animation.Play("UV");
			ModWeaponL.animation.Play("UV");
		}
		mTrailR.gameObject.SetActiveRecursively(false);
		mTrailL.gameObject.SetActiveRecursively(false);
		Bone.animation.Play("Idle");
	}
	
	public void GenerateHead(HeadPartsData data) {
		mHead = data;
		if(ModHead != null) {
			Destroy(ModHead);
			ModHead = null;
		}
		
		// Renderer index 1 is textured, so each part prefab needs at least two renderers. The
		// lower body textures indices 2 and 3.
		TexHead = (Texture)Resources.Load("parts_texture/" + data.texture_id, typeof(Texture));
		ModHead = (GameObject)Instantiate(Resources.Load("parts/" + data.headmodel_id));
		ModHead.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexHead;
		ModHead.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/Head/L_Head");
		ModHead.transform.localPosition = Vector3.zero;
		ModHead.transform.localRotation = Quaternion.identity;
		ModHead.transform.localScale = Vector3.one;
	}
	
	public void GenerateBody(BodyPartsData data) {
		mBody = data;
		if(ModBody != null) {
			Destroy(ModBody);
			ModBody = null;
		}
		if(ModBodyDown != null) {
			Destroy(ModBodyDown);
			ModBodyDown = null;
		}
		
		TexBody = (Texture)Resources.Load("parts_texture/" + data.texture_id, typeof(Texture));
		ModBody = (GameObject)Instantiate(Resources.Load("parts/" + data.bodymodel_id));
		ModBody.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexBody;
		ModBody.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/L_Body");
		ModBody.transform.localPosition = Vector3.zero;
		ModBody.transform.localRotation = Quaternion.Euler(0,90,0);
		ModBody.transform.localScale = Vector3.one;
		ModBodyDown = (GameObject)Instantiate(Resources.Load("parts/" + data.bodydownmodel_id));
		ModBodyDown.GetComponentsInChildren<Renderer>()[2].material.mainTexture = TexBody;
		ModBodyDown.GetComponentsInChildren<Renderer>()[3].material.mainTexture = TexBody;
		ModBodyDown.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/L_BodyDown");
		ModBodyDown.transform.localPosition = Vector3.zero;
		ModBodyDown.transform.localRotation = Quaternion.identity;
		ModBodyDown.transform.localScale = Vector3.one;
	}
	
	public void GenerateArm(ArmPartsData data) {
		mArm = data;
		if(ModLeftShoulder != null) {
			Destroy(ModLeftShoulder);
			ModLeftShoulder = null;
		}
		if(ModLeftArm != null) {
			Destroy(ModLeftArm);
			ModLeftArm = null;
		}
		if(ModLeftHand != null) {
			Destroy(ModLeftHand);
			ModLeftHand = null;
		}
		
		TexArm = (Texture)Resources.Load("parts_texture/" + data.texture_id, typeof(Texture));
		ModLeftShoulder = (GameObject)Instantiate(Resources.Load("parts/" + data.shouldermodel_id));
		ModLeftShoulder.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModLeftShoulder.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/LeftShoulder/L_LeftShoulder");
		ModLeftShoulder.transform.localPosition = Vector3.zero;
		ModLeftShoulder.transform.localRotation = Quaternion.identity;
		ModLeftShoulder.transform.localScale = Vector3.one;
		ModLeftArm = (GameObject)Instantiate(Resources.Load("parts/" + data.armmodel_id));
		ModLeftArm.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModLeftArm.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/L_LeftArm");
		ModLeftArm.transform.localPosition = Vector3.zero;
		ModLeftArm.transform.localRotation = Quaternion.identity;
		ModLeftArm.transform.localScale = Vector3.one;
		ModLeftHand = (GameObject)Instantiate(Resources.Load("parts/" + data.handmodel_id));
		ModLeftHand.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModLeftHand.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/LeftHand/L_LeftHand");
		ModLeftHand.transform.localPosition = Vector3.zero;
		ModLeftHand.transform.localRotation = Quaternion.identity;
		ModLeftHand.transform.localScale = Vector3.one;
		
		if(ModRightShoulder != null) {
			Destroy(ModRightShoulder);
			ModRightShoulder = null;
		}
		if(ModRightArm != null) {
			Destroy(ModRightArm);
			ModRightArm = null;
		}
		if(ModRightHand != null) {
			Destroy(ModRightHand);
			ModRightHand = null;
		}
		
		// Right-side models are loaded from the left-side ids with "Left" replaced by "Right", so
		// the parts data stores only the left names.
		ModRightShoulder = (GameObject)Instantiate(Resources.Load("parts/" + data.shouldermodel_id.Replace("Left", "Right")));
		ModRightShoulder.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModRightShoulder.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/RightShoulder/L_RightShoulder");
		ModRightShoulder.transform.localPosition = Vector3.zero;
		ModRightShoulder.transform.localRotation = Quaternion.identity;
		ModRightShoulder.transform.localScale = Vector3.one;
		ModRightArm = (GameObject)Instantiate(Resources.Load("parts/" + data.armmodel_id.Replace("Left", "Right")));
		ModRightArm.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModRightArm.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/L_RightArm");
		ModRightArm.transform.localPosition = Vector3.zero;
		ModRightArm.transform.localRotation = Quaternion.identity;
		ModRightArm.transform.localScale = Vector3.one;
		ModRightHand = (GameObject)Instantiate(Resources.Load("parts/" + data.handmodel_id.Replace("Left", "Right")));
		ModRightHand.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexArm;
		ModRightHand.transform.parent = Bone.transform.Find("chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/RightHand/L_RightHand");
		ModRightHand.transform.localPosition = Vector3.zero;
		ModRightHand.transform.localRotation = Quaternion.identity;
		ModRightHand.transform.localScale = Vector3.one;
	}
	
	public void GenerateLeg(LegPartsData data) {
		mLeg = data;
		if(ModLeftLeg != null) {
			Destroy(ModLeftLeg);
			ModLeftLeg = null;
		}
		if(ModLeftAnkle != null) {
			Destroy(ModLeftAnkle);
			ModLeftAnkle = null;
		}
		if(ModLeftFoot != null) {
			Destroy(ModLeftFoot);
			ModLeftFoot = null;
		}
		
		TexLeg = (Texture)Resources.Load("parts_texture/" + data.texture_id, typeof(Texture));
		ModLeftLeg = (GameObject)Instantiate(Resources.Load("parts/" + data.legmodel_id));
		ModLeftLeg.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModLeftLeg.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/LeftLeg/L_LeftLeg");
		ModLeftLeg.transform.localPosition = Vector3.zero;
		ModLeftLeg.transform.localRotation = Quaternion.identity;
		ModLeftLeg.transform.localScale = Vector3.one;
		ModLeftAnkle = (GameObject)Instantiate(Resources.Load("parts/" + data.anklemodel_id));
		ModLeftAnkle.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModLeftAnkle.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/LeftLeg/LeftAnkle/L_LeftAnkle");
		ModLeftAnkle.transform.localPosition = Vector3.zero;
		ModLeftAnkle.transform.localRotation = Quaternion.identity;
		ModLeftAnkle.transform.localScale = Vector3.one;
		ModLeftFoot = (GameObject)Instantiate(Resources.Load("parts/" + data.footmodel_id));
		ModLeftFoot.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModLeftFoot.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/LeftLeg/LeftAnkle/LeftFoot/L_LeftFoot");
		ModLeftFoot.transform.localPosition = Vector3.zero;
		ModLeftFoot.transform.localRotation = Quaternion.identity;
		ModLeftFoot.transform.localScale = Vector3.one;
		
		if(ModRightLeg != null) {
			Destroy(ModRightLeg);
			ModRightLeg = null;
		}
		if(ModRightAnkle != null) {
			Destroy(ModRightAnkle);
			ModRightAnkle = null;
		}
		if(ModRightFoot != null) {
			Destroy(ModRightFoot);
			ModRightFoot = null;
		}
		
		ModRightLeg = (GameObject)Instantiate(Resources.Load("parts/" + data.legmodel_id.Replace("Left", "Right")));
		ModRightLeg.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModRightLeg.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/RightLeg/L_RightLeg");
		ModRightLeg.transform.localPosition = Vector3.zero;
		ModRightLeg.transform.localRotation = Quaternion.identity;
		ModRightLeg.transform.localScale = Vector3.one;
		ModRightAnkle = (GameObject)Instantiate(Resources.Load("parts/" + data.anklemodel_id.Replace("Left", "Right")));
		ModRightAnkle.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModRightAnkle.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/RightLeg/RightAnkle/L_RightAnkle");
		ModRightAnkle.transform.localPosition = Vector3.zero;
		ModRightAnkle.transform.localRotation = Quaternion.identity;
		ModRightAnkle.transform.localScale = Vector3.one;
		ModRightFoot = (GameObject)Instantiate(Resources.Load("parts/" + data.footmodel_id.Replace("Left", "Right")));
		ModRightFoot.GetComponentsInChildren<Renderer>()[1].material.mainTexture = TexLeg;
		ModRightFoot.transform.parent = Bone.transform.Find("chr_null/Waist/Hip/RightLeg/RightAnkle/RightFoot/L_RightFoot");
		ModRightFoot.transform.localPosition = Vector3.zero;
		ModRightFoot.transform.localRotation = Quaternion.identity;
		ModRightFoot.transform.localScale = Vector3.one;
	}
	
	public void SetGuard(int index) {
		SetState(Consts.STATE_GUARD);
		attr = index;
	}
	
	public void InitGuard() {
	}
	
	public int GetHp() {
		return hp;
	}
	
	public int GetMaxHp() {
		return maxHp;
	}
	
	public int GetEx() {
		return exGuage;
	}
	
	public int GetGuardGauge() {
		return guardGauge;
	}
	
	public int GetMaxGuardGauge() {
		return maxGuard;
	}
	
	public int AddEx(int amount) {
		// Clamped at 100 above only; no lower bound is applied.
		exGuage += amount;
		if(exGuage > 100) {
			exGuage = 100;
		}
		return exGuage;
	}
	
	/// <summary>
	/// Every state change hides both trails and the dizzy effect, and hides the aura unless
	/// boosted. It then starts the clip for the new state.
	/// </summary>
	public void SetState(int newState) {
		
		state = newState;
		mTrailR.gameObject.SetActiveRecursively(false);
		mTrailL.gameObject.SetActiveRecursively(false);
		mHitEffect[PIYORI].gameObject.SetActiveRecursively(false);
		
		if(!inviFlag && EffectInvi.active) {
			EffectInvi.SetActiveRecursively(false);
		}
		
		switch(state) {
		case Consts.STATE_WAIT:
		case Consts.STATE_IDLE:
			// Going idle resets str to 0, which stops DoUpdate from showing the special aura.
			str = 0;
			Bone.animation["Idle"].speed = 0.5f;
			Bone.animation.Play("Idle");
			InitScr();
			break;
		case Consts.STATE_STUN1:
			Bone.animation.Stop();
			Bone.animation["Stun1"].speed = 1f;
			Bone.animation.Play("Stun1");
			InitScr();
			break;
		case Consts.STATE_STUN2:
			Bone.animation["Stun2"].speed = 1f;
			Bone.animation.Play("Stun2");
			InitScr();
			break;
		case Consts.STATE_LOSE:
			InitScr();
			// The LOSE state plays a victory clip while HP remains, and the down clip otherwise.
			if(hp > 0) {
				Bone.animation["Win3"].speed = 1f;
				Bone.animation.CrossFade("Win3");
			}else{
				Bone.animation["Down"].speed = 1f;
				Bone.animation.Play("Down");
			}
			DelOra();
			break;
		case Consts.STATE_DOWN:
			InitScr();
			Bone.animation["Down"].speed = 1f;
			Bone.animation.Play("Down");
			break;
		case Consts.STATE_ATTACK:
			Bone.animation[ANIM_FILE[attr, str]].speed = 1f;
			Bone.animation.Play(ANIM_FILE[attr, str]);
			break;
		case Consts.STATE_EXSTOP:
			Bone.animation["Special"].speed = 1f;
			Bone.animation.Play("Special");
			break;
		case Consts.STATE_GUARD:
			InitScr();
			// Guarding throws away any queued attack.
			initReserve();
			Bone.animation["Guard"].speed = 1f;
			Bone.animation.Play("Guard");
			mGuard.SetActiveRecursively(true);
			if(!mGuard.animation.isPlaying){
				mGuard.animation.Stop();
				mGuard.animation.Play("EffectLoop");
			}
			break;
		case Consts.STATE_MOVE_F:
			Bone.animation["FStep"].speed = 1f;
			Bone.animation.Play("FStep");
			break;
		case Consts.STATE_MOVE_B:
			bsCnt = 15;
			Bone.animation["BStep"].speed = 1f;
			Bone.animation.Play("BStep");
			mHitEffect[BACKSTEP].SetActiveRecursively(true);
			mHitEffect[BACKSTEP].transform.parent = transform;
			// The backstep effect sits behind the fighter. For the opponent it is mirrored with a
			// negative x scale.
			if(gs.myPlayer == this) {
				mHitEffect[BACKSTEP].transform.localPosition = new Vector3(2f, 1f, 0f);
				mHitEffect[BACKSTEP].transform.localScale = new Vector3(1f, 1f, 1f);
			}else{
				mHitEffect[BACKSTEP].transform.localPosition = new Vector3(-2f, 1f, 0f);
				mHitEffect[BACKSTEP].transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			mHitEffect[BACKSTEP].animation.Stop();
			mHitEffect[BACKSTEP].animation.Play();
			gs.PlaySe(GameSystem.SE_BS);
			break;
		case Consts.STATE_CRASH:
			Bone.animation["Crash"].speed = 1f;
			Bone.animation.CrossFade("Crash");
			mHitEffect[PIYORI].gameObject.SetActiveRecursively(true);
			mHitEffect[PIYORI].transform.parent = transform;
			mHitEffect[PIYORI].transform.localPosition = new Vector3(0f, 3.5f, 0f);
			mHitEffect[PIYORI].animation["EffectLoop"].speed = 0.25f;
			if(!mHitEffect[PIYORI].animation.isPlaying){
				mHitEffect[PIYORI].animation.Play("EffectLoop");
			}
			// A crash refills the guard gauge to full at once.
			guardGauge = maxGuard;
			break;
		case Consts.STATE_AFTER:
			InitScr();
			// The winner's clip depends on whether the rival still has HP.
			if(mRival.GetHp() > 0) {
				Bone.animation.Play("Win2");
			}else{
				Bone.animation.Play("Win1");
			}
			break;
		}
	}
	
	public int GetState() {
		return state;
	}
	
	public int GetAttr() {
		return attr;
	}
	
	/// <summary>
	/// Applies a hit to this fighter and returns the remaining HP. It returns 0 when the hit is
	/// ignored, and 100 for a local player with isSuperPower.
	/// </summary>
	public int AddDamage(int damage, int atHosei, int height, int hitStun, int counterStun, int damageType, int power) {
		if(EL_Singleton<GameData>.GetInstance().isSuperPower && gs.myPlayer == this) {
			return 100;
		}
		int takenType = -1;
		
		if(state == Consts.STATE_DOWN) {
			return 0;
		}
		if(m_AllCnt > 0) {
			return 0;
		}
		if(m_LowCnt > 0 && height == ArtData.low) {
			return 0;
		}
		if(m_HighCnt > 0 && height == ArtData.up) {
			return 0;
		}
		
		// The formula is ((atk − def/2) × percent / 100) × resistance / 100, with at least 1. For
		// example, atk 200, def 100, percent 120 and slash resistance 90 give 180, then 16200,
		// then 162.
		damage = (damage - deffence / 2) * atHosei / 100;
		if(damageType == ArtData.slash) {
			takenType = ArtData.slash;
			damage *= def_slash;
		} else if(damageType == ArtData.blunt) {
			takenType = ArtData.blunt;
			damage *= def_blunt;
		} else if(damageType == ArtData.depend) {
			if(mRival.mWeapon.attribute.Equals("slash")) {
				takenType = ArtData.slash;
				damage *= def_slash;
			}else{
				takenType = ArtData.blunt;
				damage *= def_blunt;
			}
		}
		damage /= 100;
		if(damage < 1) {
			damage = 1;
		}
		Debug.Log("Damage:" + damage);
		
		// The local player with isSuperPower already returned above, so here the hit is always
		// fatal.
		if(EL_Singleton<GameData>.GetInstance().isSuperPower) {
			damage = 99999;
		}
		
		hp -= damage;
		if(hp < 1) {
			hp = 0;
			SetState(Consts.STATE_LOSE);
		}else{
			// Being hit during one's own attack startup (before attackFrame) uses counter stun
			// instead of hit stun.
			if(state == Consts.STATE_ATTACK && frame < attackFrame) {
				stunMaxCnt = counterStun;
				stunMoveCnt = counterStun;
				// Stuns under 15 ticks use STUN1 with 3 knockback ticks. Longer stuns use STUN2,
				// with knockback equal to the stun length and capped at 10 below.
				if(counterStun < 15){
					SetState(Consts.STATE_STUN1);
					stunMoveCnt = 3;
				}else{
					SetState(Consts.STATE_STUN2);
				}
			}else{
				SetState(Consts.STATE_STUN1);
				stunMaxCnt = hitStun;
				stunMoveCnt = hitStun;
				if(hitStun < 15){
					SetState(Consts.STATE_STUN1);
					stunMoveCnt = 3;
				}else{
					SetState(Consts.STATE_STUN2);
				}
			}
			if(stunMoveCnt > 10) {
				stunMoveCnt = 10;
			}
			stunCnt = 0;
		}
		// A stun length of 999 means a knockdown.
		if(stunMaxCnt == 999) {
			SetState(Consts.STATE_DOWN);
		}
		// The attacker gains damage × 100 / maxHp, at least 1, unless it is doing a special. The
		// defender gains twice that. For example, damage 162 against maxHp 2000 gives 8 and 16.
		int ex = damage * 100 / maxHp;
		if(ex < 1) {
			ex = 1;
		}
		if(mRival.GetAttackStr() != 2) {
			mRival.AddEx(ex);
		}
		ex = damage * 200 / maxHp;
		if(ex < 1) {
			ex = 1;
		}
		AddEx(ex);
		// The effect is placed at the height anchor, shifted one unit toward the rival.
		Vector3 effPos = HitEffectPoint[height].position;
		if(transform.position.x > mRival.transform.position.x) {
			effPos += Vector3.left * 1f;
		}else{
			effPos += Vector3.right * 1f;
		}
		// power below 100 uses the SLASH_L or BLUNT_L effect, and 100 or more uses SLASH_S or
		// BLUNT_S. Any type other than slash falls to the blunt effects.
		if(takenType == ArtData.slash) {
			if(power < 100){
				HitEffect = mHitEffect[SLASH_L];
				gs.PlaySe(GameSystem.SE_SLASH1);
			}else{
				HitEffect = mHitEffect[SLASH_S];
				gs.PlaySe(GameSystem.SE_SLASH2);
			}
		}else{
			if(power < 100){
				gs.PlaySe(GameSystem.SE_BLUNT1);
				HitEffect = mHitEffect[BLUNT_L];
			}else{
				gs.PlaySe(GameSystem.SE_BLUNT2);
				HitEffect = mHitEffect[BLUNT_S];
			}
		
		}
		HitEffect.SetActiveRecursively(true);
		HitEffect.transform.parent = HitEffectPoint[height];
		HitEffect.transform.localPosition = Vector3.zero;
		HitEffect.animation.Stop();
		HitEffect.animation["EffectOnce"].speed = 0.5f;
		HitEffect.animation.Play();
		
		initReserve();
		return hp;
	}
	
	public int GetAttackStr() {
		return str;
	}
	
	/// <summary>
	/// Applies blocked-hit damage to the guard gauge and returns what remains. An emptied gauge
	/// means a 90-tick crash, where SetState refills the gauge to maxGuard. Otherwise it means a
	/// guard stun of guardStun ticks.
	/// </summary>
	public int AddGuard(int guard, int guardStun, int height) {
		guardGauge -= guard;
		if(guardGauge < 1) {
			guardGauge = 0;
			stunMaxCnt = 90;
			SetState(Consts.STATE_CRASH);
			HitEffect = mHitEffect[CRASH];
			HitEffect.SetActiveRecursively(true);
			HitEffect.transform.position = new Vector3(mGuard.transform.position.x, 2f, mGuard.transform.position.z);
			HitEffect.animation.Stop();
			HitEffect.animation["EffectOnce"].speed = 0.5f;
			HitEffect.animation.Play();
			gs.PlaySe(GameSystem.SE_CRASH);
		}else{
			stunMaxCnt = guardStun;
			SetState(Consts.STATE_GUARD_SUCCESS);
			HitEffect = mHitEffect[GUARD];
			HitEffect.SetActiveRecursively(true);
			// The guard effect sits on the shield's x at the height anchor of the incoming hit.
			HitEffect.transform.position = new Vector3(mGuard.transform.position.x, HitEffectPoint[height].position.y, HitEffectPoint[height].position.z);
			HitEffect.animation.Stop();
			HitEffect.animation["EffectOnce"].speed = 0.5f;
			HitEffect.animation.Play();
			gs.PlaySe(GameSystem.SE_GUARD);
		}
		return guardGauge;
	}
}
