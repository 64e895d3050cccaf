/*
 * Holds a static table of timed steps, one entry per labelled item, that other code reads by
 * entry, row and column index. Each row is four ints whose positions are named by ACT, FRAME,
 * MOVE_ and TIME, and whose ACT value is one of the action codes declared after the table. The
 * class only carries data and constants; it has no methods or instance state.
 */
using UnityEngine;

public class Scr : MonoBehaviour {
    /// <summary>
    /// Thirty entries (index 0 to 29), each labelled by the comment above it, hold between one and
    /// eleven rows. In every row whose ACT is 3, 4, 5, 6 or 7 the MOVE_ column is 0; only MOVE rows
    /// carry a shift, which may be negative. Example: scr[0][1] is {2, 4, 6, 11}, so ACT is MOVE,
    /// FRAME is 4, MOVE_ is 6 and TIME is 11. The arrays are public and writable, so a change here
    /// is seen by every reader.
    /// </summary>
    public static int[][][] scr = new int[][][] {

		new int[][]{		//ぱんだ１
			new int[] {
				4,		4,		0,		9 },
			new int[] {
				2,		4,		6,		11 } },

		new int[][]{		//こあら
			new int[] {
				2,		2,		4,		17 },
			new int[] {
				4,		7,		0,		9 } },

		new int[][]{		//しろくま１
			new int[] {
				5,		1,		0,		27 },
			new int[] {
				2,		1,		-10,		10 },
			new int[] {
				4,		26,		0,		8 },
			new int[] {
				2,		28,		75,		3 } },

		new int[][]{		//ぷーさん
			new int[] {
				2,		1,		1,		34 },
			new int[] {
				4,		4,		0,		16 } },

		new int[][]{		//パンダ２
			new int[] {
				7,		1,		0,		7 },
			new int[] {
				2,		1,		1,		20 },
			new int[] {
				4,		2,		0,		5 },
			new int[] {
				2,		7,		-10,		5 },
			new int[] {
				2,		19,		35,		6 },
			new int[] {
				4,		27,		0,		17 } },

		new int[][]{		//パンダ３
			new int[] {
				2,		1,		0,		0 } },

		new int[][]{		//ケロケロ
			new int[] {
				2,		1,		0,		0 } },

		new int[][]{		//bottle
			new int[] {
				2,		4,		10,		11 },
			new int[] {
				4,		7,		0,		25 } },

		new int[][]{		//flicukma
			new int[] {
				4,		3,		0,		17 },
			new int[] {
				4,		25,		0,		13 },
			new int[] {
				2,		27,		20,		5 } },

		new int[][]{		//mayukuma
			new int[] {
				7,		1,		0,		20 },
			new int[] {
				2,		10,		20,		5 },
			new int[] {
				4,		10,		0,		25 } },

		new int[][]{		//ずかん
			new int[] {
				2,		3,		20,		5 } },

		new int[][]{		//マス
			new int[] {
				2,		3,		23,		4 } },

		new int[][]{		//ショップ
			new int[] {
				4,		9,		0,		19 },
			new int[] {
				2,		13,		20,		4 } },

		new int[][]{		//モンスター
			new int[] {
				4,		18,		0,		25 },
			new int[] {
				2,		23,		10,		30 } },

		new int[][]{		//しろくま２
			new int[] {
				7,		1,		0,		20 },
			new int[] {
				4,		15,		0,		7 },
			new int[] {
				2,		18,		22,		4 },
			new int[] {
				4,		35,		0,		7 },
			new int[] {
				2,		38,		22,		4 },
			new int[] {
				4,		55,		0,		7 },
			new int[] {
				2,		58,		22,		4 },
			new int[] {
				4,		75,		0,		7 },
			new int[] {
				2,		78,		22,		4 },
			new int[] {
				4,		106,		0,		7 },
			new int[] {
				2,		109,		25,		4 } },

		new int[][]{		//マユネコ
			new int[] {
				2,		3,		10,		3 },
			new int[] {
				4,		4,		0,		5 } },

		new int[][]{		//フリカ
			new int[] {
				2,		3,		10,		3 },
			new int[] {
				3,		4,		0,		5 } },

		new int[][]{		//ビン
			new int[] {
				4,		2,		0,		8 },
			new int[] {
				2,		3,		15,		4 },
			new int[] {
				3,		8,		0,		8 },
			new int[] {
				2,		10,		15,		4 },
			new int[] {
				4,		20,		0,		8 },
			new int[] {
				2,		25,		25,		4 } },

		new int[][]{		//カムカム１
			new int[] {	//右ウィンドウ　ここから
				2,		3,		-18,		9 },
			new int[] {
				2,		21,		90,		3 },
			new int[] {
				4,		21,		0,		10 } },

		new int[][]{		//カムカム２
			new int[] {
				7,		1,		0,		15 },
			new int[] {
				2,		1,		10,		42 },
			new int[] {
				4,		1,		0,		50 },
			new int[] {
				3,		1,		0,		50 },
			new int[] {
				2,		46,		-6,		4 },
			new int[] {
				4,		70,		0,		10 },
			new int[] {	//右ウィンドウ　ここから
				2,		91,		-20,		15 },
			new int[] {
				2,		106,		-7,		8 } },

		new int[][]{		//こまち
			new int[] {
				2,		3,		7,		5 },
			new int[] {
				4,		4,		0,		5 },
			new int[] {
				2,		9,		7,		5 },
			new int[] {
				3,		10,		0,		5 } },

		new int[][]{		//ぼくじょう
			new int[] {
				3,		4,		0,		6 } },

		new int[][]{		//ちょこ
			new int[] {
				6,		1,		0,		13 },
			new int[] {
				2,		6,		40,		7 },
			new int[] {
				4,		8,		0,		10 },
			new int[] {
				3,		8,		0,		10 },
			new int[] {
				2,		28,		-25,		4 } },

		new int[][]{		//こまち２
			new int[] {
				2,		3,		15,		9 },
			new int[] {
				4,		4,		0,		8 },
			new int[] {
				3,		4,		0,		8 },
			new int[] {	//右ウィンドウ　ここから
				2,		27,		-28,		3 },
			new int[] {
				4,		19,		0,		8 },
			new int[] {
				3,		19,		0,		8 } },

		new int[][]{		//いろどり
			new int[] {
				7,		1,		0,		10 },
			new int[] {
				2,		3,		10,		57 },
			new int[] {
				4,		3,		0,		57 },
			new int[] {
				3,		3,		0,		57 },
			new int[] {
				2,		86,		15,		15 } },

		new int[][]{		//こまち３
			new int[] {
				2,		2,		5,		5 },
			new int[] {
				4,		3,		0,		4 },
			new int[] {	//右ウィンドウ　ここから
				3,		7,		0,		5 } },

		new int[][]{		//こまち４
			new int[] {
				2,		2,		5,		5 },
			new int[] {
				4,		3,		0,		5 } },

		new int[][]{		//パンダノミナカミ
			new int[] {
				2,		2,		-18,		9 },
			new int[] {
				2,		11,		85,		4 },
			new int[] {
				4,		6,		0,		7 } },

		new int[][]{		//ドット
			new int[] {
				5,		1,		0,		30 },
			new int[] {
				2,		5,		10,		18 },
			new int[] {
				2,		22,		15,		4 },
			new int[] {
				4,		22,		0,		8 } },

		new int[][]{		//しろくま３
			new int[] {
				7,		1,		0,		35 },
			new int[] {
				2,		32,		20,		30 },
			new int[] {
				4,		34,		0,		30 },
			new int[] {
				3,		34,		0,		30 },
			new int[] {
				4,		97,		0,		10 },
			new int[] {
				2,		115,		-25,		4 } },
	};

	/// <summary>
	/// Column indexes into one row of scr, so a lookup reads as row[Scr.TIME] rather than row[3];
	/// every row has exactly four columns, so valid indexes are 0 to 3.
	/// </summary>
	public const int ACT = 0; //動作
	public const int FRAME = 1; //すすむフレーム数
	public const int MOVE_ = 2; //移動量
	public const int TIME = 3; //比較する時間

	/// <summary>
	/// Action codes stored in the ACT column. They share a number space with the column indexes
	/// above, so MOVE and MOVE_ are both 2 but mean different things: one is a value, the other a
	/// position.
	/// </summary>
	public const int WAIT = 0;
	public const int MOVE = 2; //移動
	/// <summary>
	/// EFF2 and EFF1 carry the same comment yet are distinct codes, 3 and 4; the table uses both,
	/// and rows of either kind keep MOVE_ at 0.
	/// </summary>
	public const int EFF2 = 3; //ビクッ
	public const int EFF1 = 4; //ビクッ
	/// <summary>
	/// M_HIGH, M_LOW and M_ALL appear in the table only with FRAME 1 and MOVE_ 0, and always as an
	/// entry's first row.
	/// </summary>
	public const int M_HIGH = 5; //おおきい移動
	public const int M_LOW = 6; //小さい移動
	public const int M_ALL = 7; //大きい移動
}
