using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static BrowseTests;

/// <summary>
/// Buying coins, rubies and card packs, and the membership's daily claim, through the example's
/// scene and the game server stand-in.
/// </summary>
public class PurchaseTests
{
	/// <summary>
	/// Reads the server's account rather than GlobalData, so the asserts show what the server
	/// stored.
	/// </summary>
	static JToken Inventory { get { return ShopScene.server.data["inventory"]; } }

	/// <summary>
	/// Presses OK on the dialogue box, then runs the scene so whatever the press starts is
	/// finished.
	/// </summary>
	static void PressOK()
	{
		GameObject.Find("DialogueBox").SendMessage("Press", "OK");
		ShopScene.Run();
	}

	[Fact]
	public void BuyCoinsWithDiamondsCountsUpAndItsOkThanks()
	{
		ShopControl _shop = ShopScene.Open();
		Press("ClickCoinsChest", 1);
		Press("ClickPurchaseItem", "diamonds");
		// The coins balance counts up, so a further run lets it reach 10500 before the label is
		// read.
		ShopScene.Run();
		Assert.Equal("You received 5500 coins.", DialogueBox.Instance.textLabel.text);
		// Coins go 5000 + 5500; diamonds go 300 - 72, that is 90 less 18.
		Assert.Equal(new[] { "10500", "228" }, new[] { _shop.coinsLabel.text, _shop.diamondsLabel.text });
		Assert.Equal(new[] { 10500, 228 }, new[] { (int)Inventory["coins"], (int)Inventory["diamonds"] });
		PressOK();
		Assert.False(DialogueBox.Instance.gameObject.activeSelf);
		Assert.Equal("Thank you for your purchase!", ClerkGirlControl.Instance.speechLabel.text);
	}

	[Theory]
	[InlineData("coins", 500, 300)]
	[InlineData("diamonds", 5000, 264)]
	public void BuyRubiesWithCoinsOrDiamonds(string _currency, int _coins, int _diamonds)
	{
		ShopControl _shop = ShopScene.Open();
		Press("ClickRuby", 1);
		Press("ClickPurchaseItem", _currency);
		// Paying with coins costs 4500, taking 5000 to 500. Paying with diamonds costs 45 less 9,
		// taking 300 to 264. Either way 55 rubies are added to the 20 held.
		Assert.Equal("You received 55 rubies.", DialogueBox.Instance.textLabel.text);
		Assert.Equal(new[] { _coins + "", _diamonds + "", "75" }, new[] { _shop.coinsLabel.text, _shop.diamondsLabel.text, _shop.rubiesLabel.text });
		Assert.Equal(new[] { _coins, _diamonds, 75 }, new[] { (int)Inventory["coins"], (int)Inventory["diamonds"], (int)Inventory["rubies"] });
	}

	[Fact]
	public void BuyPackShowsItsCardsLowersTheStockAndThanksOnClose()
	{
		ShopControl _shop = ShopScene.Open();
		Press("ChangeTab", 1);
		Press("ClickPack", 2);
		Press("ClickPurchasePack");
		Assert.False(DialogueBox.Instance.gameObject.activeSelf);
		Assert.False(ClerkGirlControl.Instance.gameObject.activeSelf);
		// The last three cards added are the ones just bought, and each must come from pack 2's
		// pool on the server.
		List<int> _cards = GlobalData.purchasedCards.GetRange(GlobalData.purchasedCards.Count - 3, 3);
		Assert.All(_cards, c => Assert.Contains(c, ShopScene.server.data["cardPool"]["2"].ToObject<List<int>>()));
		Assert.Equal("Pack 2: your new cards\n" + string.Join(", ", _cards), NewCardsDisplayControl.Instance.cardsLabel.text);
		// Stock drops from 5 to 4, and diamonds drop from 300 by 80 to 220.
		Assert.Equal(new[] { "Stock left x4", "220" }, new[] { _shop.limitLabel.text, _shop.diamondsLabel.text });
		Assert.Equal(new[] { 4, 220 }, new[] { (int)ShopScene.server.data["packsQuantity"]["2"], (int)Inventory["diamonds"] });
		GameObject.Find("NewCardsDisplay").SendMessage("Close");
		Assert.True(ClerkGirlControl.Instance.gameObject.activeSelf);
		Assert.Equal("Thank you for your purchase!", ClerkGirlControl.Instance.speechLabel.text);
	}

	[Fact]
	public void UnaffordablePurchasesAreRefusedWithoutAskingTheServer()
	{
		// These balances cannot cover chest 1 (72 diamonds), ruby bag 1 (4500 coins) or pack 2 (80
		// diamonds). The shop refuses with its own messages, and the server keeps 100 and 10.
		ShopScene.Open(d => { d["inventory"]["coins"] = 100; d["inventory"]["diamonds"] = 10; });
		Press("ClickCoinsChest", 1);
		Press("ClickPurchaseItem", "diamonds");
		Assert.Equal("You don't have enough diamonds.", DialogueBox.Instance.textLabel.text);
		Press("ClickRuby", 1);
		Press("ClickPurchaseItem", "coins");
		Assert.Equal("You don't have enough coins.", DialogueBox.Instance.textLabel.text);
		Press("ClickPack", 2);
		Press("ClickPurchasePack");
		Assert.Equal("You don't have enough diamonds.", DialogueBox.Instance.textLabel.text);
		Assert.Equal(new[] { 100, 10 }, new[] { (int)Inventory["coins"], (int)Inventory["diamonds"] });
	}

	[Fact]
	public void ServerRefusalsOfNoStockOrTooLittleCurrencyShowPurchaseFailed()
	{
		ShopControl _shop = ShopScene.Open();
		// Stock is emptied only on the server, so the shop sends the request and the server's
		// out-of-stock refusal is shown as The purchase failed.
		ShopScene.server.data["packsQuantity"]["2"] = 0;
		Press("ClickPack", 2);
		Press("ClickPurchasePack");
		Assert.Equal("The purchase failed.", DialogueBox.Instance.textLabel.text);
		Assert.False(NewCardsDisplayControl.Instance.gameObject.activeSelf);
		Assert.Equal(300, (int)Inventory["diamonds"]);
		PressOK();
		// Likewise only the server holds 50 diamonds, fewer than 72, so its Pay refuses and the
		// shop's labels keep 5000 and 300.
		Inventory["diamonds"] = 50;
		Press("ClickCoinsChest", 1);
		Press("ClickPurchaseItem", "diamonds");
		Assert.Equal("The purchase failed.", DialogueBox.Instance.textLabel.text);
		Assert.Equal(new[] { "5000", "300" }, new[] { _shop.coinsLabel.text, _shop.diamondsLabel.text });
		Assert.Equal(50, (int)Inventory["diamonds"]);
	}

	[Fact]
	public void ThanksClaimTheMembersDiamondsOnceADay()
	{
		ShopControl _shop = ShopScene.Open();
		// Selecting bag 5 brings up the running membership and its claim button; chest 0 then
		// costs 16 diamonds after the discount.
		Press("ClickDiamonds", 5);
		Press("ClickCoinsChest", 0);
		Press("ClickPurchaseItem", "diamonds");
		// OK on the thanks makes the day's claim: 300 - 16 + 50 = 334.
		PressOK();
		Assert.Equal("You received 50 diamonds.", DialogueBox.Instance.textLabel.text);
		Assert.Equal("334", _shop.diamondsLabel.text);
		Assert.Equal(DateTime.Now.Date, GlobalData.inventory.memberClaimDate.Date);
		Assert.False(_shop.packageDealControl.claimButton.activeSelf);
		PressOK();
		// On a second purchase the same day, OK just closes the dialogue because the claim date is
		// today, leaving 334 - 16 = 318.
		Press("ClickPurchaseItem", "diamonds");
		PressOK();
		Assert.False(DialogueBox.Instance.gameObject.activeSelf);
		Assert.Equal(new[] { "318", "318" }, new[] { _shop.diamondsLabel.text, (string)Inventory["diamonds"] });
	}

	[Theory]
	[InlineData("membership")]
	[InlineData("memberClaimDate")]
	public void ServerRefusesAClaimWithNoMembershipOrOneAlreadyMadeToday(string _field)
	{
		ShopControl _shop = ShopScene.Open();
		// Setting membership to now means it has ended by the time of the claim; setting
		// memberClaimDate to now marks today as claimed. Either way the server refuses, the
		// dialogue closes after OK, and only the 16-diamond price comes off, leaving 284.
		Inventory[_field] = DateTime.Now;
		Press("ClickDiamonds", 5);
		Press("ClickCoinsChest", 0);
		Press("ClickPurchaseItem", "diamonds");
		PressOK();
		Assert.False(DialogueBox.Instance.gameObject.activeSelf);
		Assert.Equal(new[] { "284", "284" }, new[] { _shop.diamondsLabel.text, (string)Inventory["diamonds"] });
	}
}
