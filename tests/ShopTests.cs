/*
 * Drives a returning player's shop: the daily present, purchases the store answers unpaid, and the
 * packs that paid purchases grant. The tests swap static hooks: AppHelper.Clock sets the boot day
 * and InAppBillingHelper.Paid sets the store's answer. They set these back in finally blocks, so
 * no later test inherits a shifted clock, paid purchases or removed ads.
 */
using System;
using AndroidPlugin;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// A returning player whose platform reports the given boot day (1 = tomorrow), in the shop.
	static string ShopOnDay(Game game, int day)
	{
		// The clock is shifted before Restart, so the new boot reads the shifted day.
		AppHelper.Clock = () => DateTime.Now.AddDays(day);
		game.Restart();
		return game.Do("tap 400 240", "wait 30", "press StartButton", "wait 30", "press ShopButton", "wait 30", "show");
	}

	[Fact]
	public void DailyPresentOnceADay()
	{
		try {
			Game game = Game.Returning();
			string shop = ShopOnDay(game, 1);
			Assert.Contains("[DailyPresentWindow]", shop);
			Assert.Contains("dropImage: <dropImage>", shop);
			shop = game.Do("press ButtonReceive", "wait 30", "show");
			Assert.DoesNotContain("[DailyPresentWindow]", shop);
			Assert.Contains("dropNumText: 001", shop);
			Assert.Equal(1, PlayerPrefs.GetInt("Drop"));
			Assert.DoesNotContain("dailyPresentsObject", game.Do("press ShopMenu/BackButton", "wait 30", "show"));
			// A second boot on the same day offers no present.
			Assert.DoesNotContain("[DailyPresentWindow]", ShopOnDay(game, 1));
		} finally {
			AppHelper.Clock = () => DateTime.Now;
		}
	}

	[Fact]
	public void EveryFifthPresentAfterTheFirstIsADropTheOthersBoosters()
	{
		try {
			Game game = Game.Returning();
			for (int day = 1; day <= 6; day++) {
				string shop = ShopOnDay(game, day);
				// Days 1 and 6 give Drop Units and days 2 to 5 give boosters, so six days end at 2
				// Drop Units and 4 boosters.
				Assert.Contains(day == 1 || day == 6 ? "dropImage: <dropImage>" : "boosterImage: <boosterImage>", shop);
				game.Do("press ButtonReceive", "wait 30");
			}
			Assert.Equal(2, GameData.GetDrop());
			Assert.Equal(4, GameData.GetBoost());
		} finally {
			AppHelper.Clock = () => DateTime.Now;
		}
	}

	[Fact]
	public void ShopSendsAPurchaseRequestThatTheStoreAnswersUnpaid()
	{
		Game game = Game.Returning();
		string shop = game.Do("press ShopButton", "wait 30", "press ButtonReceive", "wait 30", "show");
		Assert.Contains("coinTitleText: Coins", shop);
		Assert.Contains("adTitleText: Remove Ads", shop);
		string buy = game.Do("press CoinTouchScreen", "wait 30", "show");
		Assert.Contains("shopTitle: Buy Coins", buy);
		Assert.Contains("shopItem4Text: 60 Coins", buy);
		Assert.Contains("buttons: BackButton ShopItem1 ShopItem2 ShopItem3 ShopItem4", buy);
		shop = game.Do("press ShopItem2", "wait 30", "press AdTouchScreen", "wait 30", "show");
		Assert.Contains("purchase of jp.brarovik.fighting_eng.coin2 answered unpaid", shop);
		Assert.Contains("purchase of jp.brarovik.fighting_eng.adsremover answered unpaid", shop);
		// Unpaid answers grant nothing, so the coins stay at the starting 5.
		Assert.Contains("coinNumText: 005", shop);
		Assert.Equal(5, GameData.GetCoin());
		Assert.Contains("[MainMenu]", game.Do("press ShopMenu/BackButton", "wait 30", "show"));
	}

	[Fact]
	public void PaidPurchasesGrantEachPack()
	{
		// Every purchase in this test is answered as paid.
		InAppBillingHelper.Paid = true;
		try {
			Game game = Game.Returning();
			game.Do("press ShopButton", "wait 30", "press ButtonReceive", "wait 30");
			Func<string, string, string> buy = (pack, item) => game.Do("press " + pack, "wait 30", "press " + item, "wait 30", "show");
			// Starting from 5 coins, the first pack makes 8, and all four coin packs together make
			// 98.
			Assert.Contains("coinNumText: 008", buy("CoinTouchScreen", "ShopItem1"));
			buy("CoinTouchScreen", "ShopItem2");
			buy("CoinTouchScreen", "ShopItem3");
			Assert.Contains("coinNumText: 098", buy("CoinTouchScreen", "ShopItem4"));
			Assert.Contains("boosterNumText: 010", buy("BoosterTouchScreen", "ShopItem2"));
			Assert.Contains("dropNumText: 017", buy("DropTouchScreen", "ShopItem4"));
			Assert.Equal(98, PlayerPrefs.GetInt("Coin"));
			Transform item = ItemShop.GetInstance().RemovedAds[0];
			float y = item.position.y;
			game.Do("press AdTouchScreen", "wait 30");
			// Buying ad removal moves its row by ItemShop.MoveY and sets the removed flag, which
			// the finally block resets.
			Assert.Equal(y + ItemShop.MoveY, item.position.y);
			Assert.True(GameData.IsAdsRemoved());
		} finally {
			InAppBillingHelper.Paid = false;
			AppHelper.AdsRemoved = false;
		}
	}
}
