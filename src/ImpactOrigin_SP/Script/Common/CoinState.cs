/*
 * Grants coins over time up to MAX_COIN, one for each 30 minutes since a timestamp saved through
 * GameData. getInstance lazily creates one shared instance. init must run before update or
 * getTimeRemaining, because it loads or first records the timestamp that both of them measure
 * from.
 */
using UnityEngine;
using System;
using System.Globalization;

public class CoinState {
	private static double coinUpSpanms = 1000 * 60 * 30; // 30分
	public const int MAX_COIN = 5;
	
	private static CoinState coinState;
	
	private DateTime lastUpdatedDate;
	
	public static CoinState getInstance() {
		if (coinState == null) {
			coinState = new CoinState();
		}
		return coinState;
	}
	
	public void init() {
		// 最終ゲーム時刻を取得
		string lastUpdatedDateStr = GameData.GetCoinUpDate();
		if (lastUpdatedDateStr != null && lastUpdatedDateStr != string.Empty) {
			// Parsed with the invariant culture to match the invariant-culture ToString used
			// whenever the timestamp is saved.
			lastUpdatedDate = DateTime.Parse(lastUpdatedDateStr, CultureInfo.InvariantCulture);
		} else {
			// 最終ゲーム時刻を記録
			lastUpdatedDate = DateTime.Now;
			GameData.SetCoinUpDate(lastUpdatedDate.ToString(CultureInfo.InvariantCulture));
			GameData.Save(false);
		}
	}
	
	// ゲーム開始時にコインを回復させる
	public void update() {
		if (GameData.GetCoin() >= MAX_COIN) {
			return;
		}
		DateTime now = DateTime.Now;
		TimeSpan diff = now - lastUpdatedDate;
		// Only whole intervals count: 70 minutes elapsed gives 2 coins.
		int coinNum = (int) (diff.TotalMilliseconds/coinUpSpanms); 
		if (coinNum > 0) {
			if (GameData.GetCoin() + coinNum >= MAX_COIN) {
				GameData.SetCoin (MAX_COIN);
			} else {
				Debug.Log ("Current Coin: " + GameData.GetCoin() + ", Give Coin: " + coinNum);
				GameData.AddCoin (coinNum);
			}
			// Moves the timestamp forward by the granted intervals rather than to now, so the 10
			// leftover minutes in that example count toward the next coin.
			lastUpdatedDate = lastUpdatedDate.AddMilliseconds(coinNum * coinUpSpanms);
			GameData.SetCoinUpDate(lastUpdatedDate.ToString(CultureInfo.InvariantCulture));
			GameData.Save(false);
		}
	}
	
	public string getTimeRemaining() {
		DateTime now = DateTime.Now;
		TimeSpan diff = now - lastUpdatedDate;
		int timeRemaining = (int) ((coinUpSpanms - diff.TotalMilliseconds)/1000);
		return (timeRemaining + 1) + "";
	}
}
