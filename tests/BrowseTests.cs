using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opening, browsing, tabs, balances, language and closing, through the example's scene and the
/// game server stand-in.
/// </summary>
public class BrowseTests
{
	/// <summary>
	/// Sends a message to the object named Shop, as a button would, then runs the scene so the
	/// asserts see what the message started.
	/// </summary>
	internal static void Press(string _method, object _argument = null)
	{
		GameObject.Find("Shop").SendMessage(_method, _argument);
		ShopScene.Run();
	}

	[Fact]
	public void OpenShopGreetsAndShowsBalancesOnTheDiamondsTab()
	{
		ShopControl _shop = ShopScene.Open();
		Assert.True(ClerkGirlControl.Instance.gameObject.activeSelf);
		Assert.Equal("Welcome to the shop!", ClerkGirlControl.Instance.speechLabel.text);
		// (0, 0, -2000) is the shop's open position; ClickDone later parks it at (-3000, -1500,
		// -2000).
		Assert.Equal("(0, 0, -2000)", _shop.transform.localPosition.ToString());
		// 5000 coins, 300 diamonds and 20 rubies are the starting balances that the purchase
		// tests' worked prices count from.
		Assert.Equal(new[] { "5000", "300", "20" }, new[] { _shop.coinsLabel.text, _shop.diamondsLabel.text, _shop.rubiesLabel.text });
		Assert.Equal("(0, 0, 0)", _shop.shopTrans[0].localPosition.ToString());
		Assert.True(_shop.iapTabObject.activeSelf);
		Assert.True(_shop.goToRewardsButton.activeSelf);
		Assert.False(MainControl.Instance.scrollHomePanel.enabled);

		// Reinitialising from the Battle level must hide the go-to-rewards button, which the
		// default level shows.
		Application.loadedLevelName = "Battle";
		Press("InitialShop");
		Assert.False(_shop.goToRewardsButton.activeSelf);
	}

	[Theory]
	[InlineData(false, 10)]
	[InlineData(true, 2)]
	public void NoIapOrLowLevelOpensOnThePacksTab(bool _allowIAP, int _level)
	{
		// IAP turned off at level 10, or IAP on at level 2, must both make the shop open on the
		// packs tab, shopTrans[1], with the diamonds tab's button hidden.
		ShopControl _shop = ShopScene.Open(d => { d["globalSetting"]["allowIAP"] = _allowIAP; d["player"]["level"] = _level; });
		Assert.Equal(IAPinType.Pack, _shop.iapType);
		Assert.Equal("(0, 0, 0)", _shop.shopTrans[1].localPosition.ToString());
		Assert.False(_shop.iapTabObject.activeSelf);
	}

	[Fact]
	public void ChangeTabParksTheOldTabAndStartsTheNewOne()
	{
		// A membership end in the past makes the VIP label read Not a member.
		ShopControl _shop = ShopScene.Open(d => d["inventory"]["membership"] = "2020-01-01T00:00:00");
		Press("ChangeTab", 3);
		// The tab being left moves out to x 1500 and the chosen tab moves to the origin; tab 3
		// also sets the IAP type to Item.
		Assert.Equal("(1500, 0, 0)", _shop.shopTrans[0].localPosition.ToString());
		Assert.Equal("(0, 0, 0)", _shop.shopTrans[3].localPosition.ToString());
		Assert.Equal(IAPinType.Item, _shop.iapType);
		Assert.Equal("Not a member", _shop.shop_VIPControl.memberLabel.text);

		Press("ChangeTab", 5);
		// Leaving tab 3 parks it further out, at x 6000, and tab 5 lays out its portraits.
		Assert.Equal("(6000, 0, 0)", _shop.shopTrans[3].localPosition.ToString());
		Assert.Equal("#8", GameObject.Find("Portrait8").GetComponent<UILabel>().text);
		Assert.Equal("(480, -200, 0)", GameObject.Find("Portrait8").transform.localPosition.ToString());
	}

	[Theory]
	[InlineData(true, false, "x 100", "+ 100% Bonus", "510 Diamonds\n(First purchase doubled: 250 )")]
	[InlineData(false, true, "x 75", "+ 50% Bonus", "385 Diamonds\n(50% extra: 125 )")]
	[InlineData(false, false, "x 50", null, "260 Diamonds\n(Incl. bonus: 10 )")]
	public void DiamondBagsShowTheBonusState(bool _first, bool _double, string _value0, string _off0, string _description1)
	{
		// Shown once without a bonus, then opened again with the bonus state of the case.
		ShopControl _shop = ShopScene.Open(d => { d["player"]["firstBonus"] = false; d["player"]["doubleBonus"] = false; });
		GlobalData.player.firstBonus = _first;
		GlobalData.player.doubleBonus = _double;
		Press("InitialShop");
		// For bag 1 the plain total is 260. The first-time doubling adds 250 to make 510, and the
		// 50% extra adds 125 to make 385. The bonus box shows whenever either flag is set.
		Press("ClickDiamonds", 1);
		Assert.Equal(_value0, _shop.diamondsValueLabels[0].text);
		Assert.Equal(_off0 != null, _shop.diamodnsOffLabels[0].gameObject.activeSelf);
		if (_off0 != null)
			Assert.Equal(_off0, _shop.diamodnsOffLabels[0].text);
		Assert.Equal("Pouch of Diamonds", _shop.diamondNameLabel.text);
		Assert.Equal(_description1, _shop.diamondDesLabel.text);
		Assert.Equal(_first || _double, _shop.doubleRewardObject.activeSelf);
		Assert.False(_shop.packageDealControl.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("2030-01-01T00:00:00", true)]
	[InlineData("2020-01-01T00:00:00", false)]
	public void MembershipShowsItsTermAndExpiryWhileItRuns(string _end, bool _running)
	{
		ShopControl _shop = ShopScene.Open(d => d["inventory"]["membership"] = _end);
		Press("ClickDiamonds", 5);
		// Bag 5 is the membership: 300 diamonds up front, then 50 a day for 30 days. The expiry
		// and the claim button show only while the end date is still in the future.
		Assert.Equal("x 300\n30-day membership", _shop.diamondsValueLabels[5].text);
		Assert.Equal("30-Day Membership", _shop.diamondNameLabel.text);
		Assert.Equal("300 Diamonds\nThen 50 diamonds every day for 30 days.", _shop.diamondDesLabel.text);
		Assert.Equal(_running, _shop.packageExpireObject.activeSelf);
		if (_running)
			Assert.Equal("2030-1-1", _shop.packageExpireLabel.text);
		Assert.True(_shop.packageDealControl.gameObject.activeSelf);
		Assert.Equal(_running, _shop.packageDealControl.claimButton.activeSelf);
		Assert.True(_shop.buyDiamondsObject.activeSelf);
	}

	[Fact]
	public void PackInStockShowsStockStarsAndDiscountedDiamondPrice()
	{
		ShopControl _shop = ShopScene.Open();
		Assert.False(_shop.limitStockObject.activeSelf);
		// Pack 2 has 5 left in stock, and its price of 100 diamonds is shown as 80 after 20% off.
		Press("ClickPack", 2);
		Assert.True(_shop.cpDes[1].activeSelf);
		Assert.False(_shop.cpDes[0].activeSelf);
		Assert.Equal("Stock left x5", _shop.limitLabel.text);
		Assert.True(_shop.buyPackButton.activeSelf);
		Assert.Equal(new[] { "100", "80", "20% off!", "2 - 4" }, new[] { _shop.packPriceLabel.text, _shop.packDiscountedPriceLabel.text, _shop.packPromotionTextLabel.text, _shop.starsLabel.text });
		Assert.False(_shop.packCoinsPriceOjbect.activeSelf);
	}

	[Fact]
	public void PackWithNoStockHidesBuyAndShowsItsCoinsPrice()
	{
		ShopControl _shop = ShopScene.Open();
		// Pack 4 is sold out, so the buy button is hidden and its 5000-coin price is shown.
		Press("ClickPack", 4);
		Assert.Equal("Sold out", _shop.limitLabel.text);
		Assert.False(_shop.buyPackButton.activeSelf);
		Assert.True(_shop.packCoinsPriceOjbect.activeSelf);
		Assert.Equal("5000", _shop.packCoinsPriceLabel.text);
	}

	[Fact]
	public void NoDiscountHidesTheDiscountedPrices()
	{
		// A zero itemDiscount must hide the discounted price on packs and on items alike.
		ShopControl _shop = ShopScene.Open(d => d["globalSetting"]["itemDiscount"] = 0);
		Press("ClickPack", 2);
		Assert.False(_shop.packDiscountedPriceObject.activeSelf);
		Press("ClickRuby", 1);
		Assert.False(_shop.itemDiscountedPriceObject.activeSelf);
	}

	[Fact]
	public void CoinsChestAndRubyBagShowValueBonusAndPrice()
	{
		ShopControl _shop = ShopScene.Open();
		Press("ClickCoinsChest", 1);
		// Chest 1 gives 5500 coins for 90 diamonds, shown as 72 after the discount. The rubies
		// explanation stays hidden until a ruby bag is selected.
		Assert.Equal(new[] { "Coins Chest", "5500 Coins\n(Bonus 500 )", "90", "72" }, new[] { _shop.itemNameLabel.text, _shop.itemDesLabel.text, _shop.itemPriceLabel.text, _shop.itemDiscountedPriceLabel.text });
		Assert.False(_shop.rubyExplainLabel.activeSelf);
		Press("ClickRuby", 1);
		Assert.Equal(new[] { "Ruby Pouch", "55 Rubies (Bonus 5 )", "45", "36" }, new[] { _shop.itemNameLabel.text, _shop.itemDesLabel.text, _shop.itemPriceLabel.text, _shop.itemDiscountedPriceLabel.text });
		Assert.Equal(_shop.itemDesColors[1], _shop.itemDesLabel.color);
		Assert.True(_shop.rubyExplainLabel.activeSelf);
	}

	[Fact]
	public void CoinsCountUpOrSnapDownAndOtherBalancesShowAtOnce()
	{
		ShopControl _shop = ShopScene.Open();
		// A rise counts up over frames: after 0.1 s the label has moved from 5000 to 5070, and
		// running on reaches 6000. A fall to 4000 shows after a single frame.
		_shop.UpdateNewCoinsValue(6000);
		Host.RunFrame(0.1f);
		Assert.Equal("5070", _shop.coinsLabel.text);
		ShopScene.Run();
		Assert.Equal("6000", _shop.coinsLabel.text);
		_shop.UpdateNewCoinsValue(4000);
		Host.RunFrame(0.1f);
		Assert.Equal("4000", _shop.coinsLabel.text);
		// Diamonds and rubies take their new values at once, with no frame run.
		_shop.UpdateDiamondsValues(250);
		_shop.UpdateNewRubiesValue(30);
		Assert.Equal(new[] { "250", "30" }, new[] { _shop.diamondsLabel.text, _shop.rubiesLabel.text });
	}

	[Fact]
	public void LanguageChangeRedrawsPackAndItem()
	{
		ShopControl _shop = ShopScene.Open();
		Press("ClickPack", 2);
		Press("ClickRuby", 0);
		// Stock and item name are changed behind the shop's back, so only a redraw triggered by
		// the language change can make the labels read 4 and Few Rubies.
		GlobalData.packsQuantity[2] = 4;
		_shop.itemNameLabel.text = "";
		Localization.instance.currentLanguage = "English";
		Assert.Equal("Stock left x4", _shop.limitLabel.text);
		Assert.Equal("Few Rubies", _shop.itemNameLabel.text);
	}

	[Fact]
	public void DoneParksTheShopAndRefreshesTheHomeScreen()
	{
		ShopControl _shop = ShopScene.Open();
		// Diamonds are set only in GlobalData, not on the server, and must still reach the home
		// screen's label when the shop closes.
		GlobalData.inventory.diamonds = 280;
		Press("ClickDone");
		Assert.Equal("(-3000, -1500, -2000)", _shop.transform.localPosition.ToString());
		Assert.False(ClerkGirlControl.Instance.gameObject.activeSelf);
		Assert.True(MainControl.Instance.scrollHomePanel.enabled);
		Assert.Equal("280", MainControl.Instance.diamondsLabel.text);
	}
}
