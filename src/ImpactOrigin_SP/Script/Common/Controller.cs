/*
 * Calls GameSystem.UpdateController each frame only when the game is not paused and the tutorial,
 * if on, is in an attack step or finished. The game mode must be game or tutorial, and the
 * player's state must accept input.
 */
using UnityEngine;

//コントローラー
public class Controller : MonoBehaviour {
	//ゲームシステムの実体
	private GameSystem gs;
	
	private void Start() {
		//ゲームシステムの実体取得
		if(gs==null) {
			gs = GameSystem.GetInstance();
		}
	}
	
	private void Update() {
		if (gs.IsOnPause ()) {
			return;
		}

		if(gs.tuto && gs.mTuto.GetMode()!=BattleTutorial.MODE_UP_TOUCH && gs.mTuto.GetMode()!=BattleTutorial.MODE_UP_SWIPE
		           && gs.mTuto.GetMode()!=BattleTutorial.MODE_LOW_TOUCH && gs.mTuto.GetMode()!=BattleTutorial.MODE_LOW_SWIPE
		           && gs.mTuto.GetMode()!=BattleTutorial.MODE_PLAY ) {
			return;
		}
		if(gs.GetMode() !=Consts.MODE_GAME && gs.GetMode() != Consts.MODE_TUTO) {
			return;
		}
		int state = gs.myPlayer.GetState();
		// IsResevable lets input through even when the state is none of the four listed.
		if(!( state== Consts.STATE_IDLE ||     
			state==Consts.STATE_EXSTOP||
			state==Consts.STATE_GUARD || 
			state==Consts.STATE_GUARD_SUCCESS || gs.myPlayer.IsResevable())) {
			return;
		}
		gs.UpdateController();	
	}
}
