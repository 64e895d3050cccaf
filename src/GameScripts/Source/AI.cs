using UnityEngine;

//CPU fighter: acts through PlayerManager as the player does through GameSystem
public class AI {

	//profile columns
	private const int ATTACK	= 0;	//% of decisions that attack
	private const int HIGH		= 1;	//% of attacks aimed high
	private const int STRONG	= 2;	//% of attacks that are strong
	private const int GUARD		= 3;	//% of the player's attacks it guards
	private const int BACKSTEP	= 4;	//% of the unguarded ones it back-steps from
	private const int REACTION	= 5;	//frames before it sees an attack coming
	private const int WAIT_MIN	= 6;	//frames between decisions
	private const int WAIT_MAX	= 7;

	private static string[] AI_ID = {"ai_easy", "ai_normal", "ai_hard", "ai_boss"};
	/// <summary>
	/// Rows follow the order of AI_ID and columns follow the constants above. Percentages are
	/// compared against Random.Range(0, 100), so 0 never fires and 100 always does.
	/// </summary>
	private static int[,] PROFILE = {
		//atk	high	str	guard	bs	react	wmin	wmax
		{40,	70,	20,	20,	10,	14,	30,	60},	//ai_easy
		{55,	60,	35,	45,	15,	9,	20,	45},	//ai_normal
		{70,	50,	45,	65,	20,	5,	10,	30},	//ai_hard
		{80,	50,	55,	80,	20,	3,	6,	20}		//ai_boss
	};
	private const int DEFAULT = 1;	//ai_normal, also for an unknown id

	private PlayerManager	mPlayer;
	private int				profile = DEFAULT;
	private int				wait;
	private int				threatCnt;
	private bool			decided;
	private bool			guard;

	public void Init() {
		// The first decision after Init waits the profile's longest wait.
		wait = PROFILE[profile, WAIT_MAX];
		threatCnt = 0;
		decided = false;
		guard = false;
	}

	/// <summary>
	/// An unknown id falls back to ai_normal. Init reads the profile, so call this before Init.
	/// </summary>
	public void SetAI(string id) {
		profile = DEFAULT;
		for(int i = 0; i < AI_ID.Length; i++) {
			if(AI_ID[i] == id) {
				profile = i;
			}
		}
	}

	public void SetPlayer(PlayerManager player) {
		mPlayer = player;
	}

	public void DoUpdate() {
		if(mPlayer == null) {
			return;
		}
		PlayerManager rival = mPlayer.mRival;
		int state = mPlayer.GetState();

		// While the rival threatens, threat handling runs alone and the CPU starts no attack.
		if(IsThreat(rival)) {
			threatCnt ++;
			// The CPU decides once per threat, after REACTION threatening frames. For example,
			// ai_hard decides on the 5th frame.
			if(!decided && threatCnt >= PROFILE[profile, REACTION]) {
				decided = true;
				guard = Random.Range(0, 100) < PROFILE[profile, GUARD];
				// A back-step is only tried when the CPU did not choose to guard and is idle. For
				// ai_easy that is 80% unguarded times 10%, so 8% of threats.
				if(!guard && state == Consts.STATE_IDLE && Random.Range(0, 100) < PROFILE[profile, BACKSTEP]) {
					mPlayer.SetBackStep();
				}
			}
			// The guard is set again every threatening frame while idle, using the rival's current
			// attack attribute.
			if(guard && state == Consts.STATE_IDLE) {
				mPlayer.SetGuard(rival.GetAttr());
			}
			return;
		}
		threatCnt = 0;
		if(decided) {
			decided = false;
			guard = false;
			// Once a threat passes, the next decision comes after REACTION frames rather than a
			// fresh random wait.
			wait = PROFILE[profile, REACTION];
		}

		// A guard is dropped on the first frame without a threat.
		if(state == Consts.STATE_GUARD) {
			mPlayer.SetState(Consts.STATE_IDLE);
			return;
		}
		if(!(state == Consts.STATE_IDLE || state == Consts.STATE_EXSTOP || state == Consts.STATE_GUARD_SUCCESS || mPlayer.IsResevable())) {
			return;
		}
		if(rival.GetState() == Consts.STATE_DOWN || rival.GetState() == Consts.STATE_LOSE) {
			return;
		}
		// Full EX always spends the special first, ahead of any remaining wait.
		if(mPlayer.GetEx() >= 100) {
			mPlayer.SetAttack(0, 2);
			return;
		}
		if(wait > 0) {
			wait --;
			return;
		}
		// The int overload of Random.Range excludes its upper bound, so +1 makes WAIT_MAX
		// reachable. For example, ai_normal waits 20 to 45 frames.
		wait = Random.Range(PROFILE[profile, WAIT_MIN], PROFILE[profile, WAIT_MAX] + 1);
		if(Random.Range(0, 100) < PROFILE[profile, ATTACK]) {
			// Index 0 is the high attack, and st 1 is the strong one.
			int index = Random.Range(0, 100) < PROFILE[profile, HIGH] ? 0 : 1;
			int st = Random.Range(0, 100) < PROFILE[profile, STRONG] ? 1 : 0;
			mPlayer.SetAttack(index, st);
		}
	}

	//the player's attack is on its way: stepping in, or a hit still to land
	private bool IsThreat(PlayerManager rival) {
		int rivalState = rival.GetState();
		if(rivalState == Consts.STATE_MOVE_F) {
			return true;
		}
		if(rivalState == Consts.STATE_ATTACK || rivalState == Consts.STATE_ATTACK_SUCCESS || rivalState == Consts.STATE_ATTACK_FAILED) {
			// A multi-hit attack threatens until its last hit starts. The last hit threatens until
			// its attack frame.
			if(rival.GetCurrentHit() < rival.GetTotalHit() - 1) {
				return true;
			}
			return rival.GetFrame() < rival.GetAttackFrame();
		}
		return false;
	}
}
