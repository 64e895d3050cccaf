/*
 * Integer codes shared across the game for per-character action states, robot body parts, attack
 * strength and height, and overall game modes, plus a time-scale value. PlayerState gives names to
 * the state codes used as player states.
 */
using UnityEngine;

public class Consts : MonoBehaviour {
	public const int STATE_WAIT =0; //画面外にいる
	public const int STATE_IDLE =1; //基本状態(プレーヤーの出現、アニメーションの切り替わり)
	public const int STATE_ATTACK=2; //攻撃開始
	public const int STATE_ATTACK_SUCCESS=3; //攻撃成功
	public const int STATE_ATTACK_FAILED =4; //攻撃失敗
	public const int STATE_GUARD =5; //ガード開始
	public const int STATE_GUARD_SUCCESS=6; //ガード成功
	public const int STATE_GUARD_FAILD=7; //ガード失敗
	public const int STATE_WIN =8; //プレイヤーの勝利
	public const int STATE_LOSE =9; //プレイヤーの敗北
	public const int STATE_EXATTACK =10; //EXゲージ使用攻撃
	public const int STATE_EXSTOP =11; //EXゲージ使用攻撃たち止まり
	public const int STATE_STUN1=12;//スタン軽
	public const int STATE_STUN2=13;//スタン重(-&-)
	public const int STATE_MOVE_F=14;//前進
	public const int STATE_MOVE_B=15;//後退
	public const int STATE_CRASH=16;//吹き飛ばされる
	public const int STATE_DOWN=17;//ダウン
	public const int STATE_AFTER=18;//撃ち終わり待機
	
	//プレイヤー、敵ロボット部位
	public const int PART_HIGH = 0;//上部
	public const int PART_LOW = 1;//下部
	
	
	//攻撃の種類と強さ
	//攻撃の強さ違い
	public const int ATTACK_LIGHT =0;
	public const int ATTACK_STRONG =1;
	//攻撃の部位違い
	public const int ATTACK_HIGH =0;
	public const int ATTACK_MIDDLE =1;
	public const int ATTACK_LOW =2;	 
	
	/* ゲーム状態 */
	public const int MODE_INIT=0;
	public const int MODE_GAME=1;
	public const int MODE_RESULT=2;
	public const int MODE_PREPARE=3;
	public const int MODE_TIME_UP=4;
	public const int MODE_TUTO=5;
	public const int MODE_SPECIAL=6;
	public const int MODE_BEFORE_RESULT=7;
	public const int MODE_CAMERA_WAIT=8;
	public const int MODE_CAMERA=9;
	public const int MODE_WAIT=10;
	public const int MODE_CLEAR=11;
	
	public const float TIME_SCALE=1.0f;

}

//GameSystemが使うプレイヤー状態(PlayerManagerの状態番号)
public enum PlayerState {
	NONE = Consts.STATE_WAIT,
	ATTACK = Consts.STATE_IDLE, //行動可能
	WIN = Consts.STATE_AFTER, //勝ちポーズ
	LOSE = Consts.STATE_LOSE,
	FINAAL = Consts.STATE_AFTER,
	DOWN = Consts.STATE_DOWN
}
