using System;
using Newtonsoft.Json.Linq;
using Steamworks;
using Xunit;
using static BrowseTests;

/// <summary>
/// Diamond bags and memberships bought with real money, on Google Play and on Steam, through the
/// example's scene, the billing stand-ins and the game server stand-in.
/// </summary>
public class RealMoneyTests : IDisposable
{
	static JToken Server { get { return ShopScene.server.data; } }
	static string Dialog { get { return DialogueBox.Instance.textLabel.text; } }

	public void Dispose()
	{
		Conf_Master.platform = 0;
		SteamManager.Initialized = false;
		IceSteamIAP.steamUserInfo = null;
	}

	/// <summary>
	/// Adds a purchase for _sku to the owned list, as if it had been bought but not consumed. Its
	/// receipt JSON names _receiptSku, which the server compares with the bag requested.
	/// </summary>
	static GooglePurchase Owned(string _sku, string _receiptSku)
	{
		GooglePurchase _purchase = new GooglePurchase { productId = _sku, signature = "", originalJson = "{\"productId\":\"" + _receiptSku + "\",\"orderId\":\"GPA.0\"}" };
		GoogleIAB.owned.Add(_purchase);
		return _purchase;
	}

	[Theory]
	[InlineData(true, 1130)]
	[InlineData(false, 855)]
	public void PaidBagCreditsByTheBonusRuleEndsTheBonusesAndIsConsumed(bool _first, int _value)
	{
		// Bag 2 credits 1130 with the first-time bonus, or 855 with only the double bonus. The
		// guild gets a tenth of that, rounded down, and both bonus flags are cleared.
		ShopControl _shop = ShopScene.Open(d => { d["player"]["firstBonus"] = _first; d["player"]["doubleBonus"] = true; });
		GoogleIAB.nextPurchase = "paid";
		Press("ClickDiamonds", 2);
		Assert.Equal("GBP 7.99", _shop.diamondPriceLabel.text);
		Press("ClickPurchaseDiamonds");
		Assert.Equal("You received " + _value + " diamonds, and your guild " + _value / 10 + " honours.", Dialog);
		Assert.Equal(300 + _value + "", _shop.diamondsLabel.text);
		Assert.Equal(300 + _value, (int)Server["inventory"]["diamonds"]);
		Assert.False((bool)Server["player"]["firstBonus"] || (bool)Server["player"]["doubleBonus"]);
		Assert.False(GlobalData.player.firstBonus || GlobalData.player.doubleBonus);
		Assert.Empty(GoogleIAB.owned);
		Assert.True(_shop.buyDiamondsObject.activeSelf);
	}

	[Fact]
	public void PaidMembershipExtendsItsEndAndKeepsTheDoubleBonus()
	{
		ShopControl _shop = ShopScene.Open(d => d["player"]["doubleBonus"] = true);
		GoogleIAB.nextPurchase = "paid";
		Press("ClickDiamonds", 5);
		Press("ClickPurchaseDiamonds");
		// The server credits the membership's 300 diamonds (300 to 600) and 30 honours. It extends
		// the end from 2030-1-1 by 30 days to 2030-1-31 and leaves doubleBonus set, since only
		// bags clear it.
		Assert.Equal("Welcome, member! You received 0 diamonds, and your guild 30 honours.", Dialog);
		Assert.Equal("2030-1-31", _shop.packageExpireLabel.text);
		Assert.Equal(600, (int)Server["inventory"]["diamonds"]);
		Assert.True((bool)Server["player"]["doubleBonus"]);
	}

	[Fact]
	public void UnconsumedPurchaseIsRestoredInsteadOfCharged()
	{
		ShopControl _shop = ShopScene.Open();
		// An owned, unconsumed diamonds1 shows the restore button; buying then credits it at the
		// first-time 510 and consumes it.
		Owned("diamonds1", "diamonds1");
		Press("ClickDiamonds", 1);
		Assert.True(_shop.restoreDiamondsObject.activeSelf);
		Press("ClickPurchaseDiamonds");
		Assert.Equal("You received 510 diamonds, and your guild 51 honours.", Dialog);
		Assert.Empty(GoogleIAB.owned);
		Assert.True(_shop.buyDiamondsObject.activeSelf);
	}

	[Fact]
	public void UsedReceiptIsConsumedAndThePurchaseRetried()
	{
		ShopScene.Open();
		// The old receipt is already used, so the server answers sameReceipt. The shop consumes it
		// and buys again, and only the new receipt is credited: 300 + 510 = 810.
		GooglePurchase _old = Owned("diamonds1", "diamonds1");
		((JArray)Server["usedReceipts"]).Add(_old.originalJson);
		GoogleIAB.nextPurchase = "paid";
		Press("ClickDiamonds", 1);
		Press("ClickPurchaseDiamonds");
		Assert.Empty(GoogleIAB.owned);
		Assert.Equal(2, ((JArray)Server["usedReceipts"]).Count);
		Assert.NotEqual(_old.originalJson, (string)Server["usedReceipts"][1]);
		Assert.Equal(810, (int)Server["inventory"]["diamonds"]);
	}

	[Fact]
	public void ReceiptForAnotherItemShowsTheServersReason()
	{
		ShopScene.Open();
		// Buying diamonds2 with a receipt that names diamonds3 gets itemIDNotMatch, and the
		// server's reason text is shown.
		Owned("diamonds2", "diamonds3");
		Press("ClickDiamonds", 2);
		Press("ClickPurchaseDiamonds");
		Assert.Equal("The receipt is for diamonds3, not diamonds2.", Dialog);
		Assert.Equal(300, (int)Server["inventory"]["diamonds"]);
	}

	[Theory]
	[InlineData(null, "The purchase failed.")]
	[InlineData("cancelled", "The purchase was cancelled.")]
	public void UnpaidOrCancelledPurchaseCreditsNothing(string _next, string _text)
	{
		ShopScene.Open();
		// A null next purchase fails and cancelled gives its own message; neither credits
		// anything.
		GoogleIAB.nextPurchase = _next;
		Press("ClickPurchaseDiamonds");
		Assert.Equal(_text, Dialog);
		Assert.Equal(300, (int)Server["inventory"]["diamonds"]);
	}

	[Theory]
	[InlineData(false, "Steam not initialized. Please start Steam client and try again.")]
	[InlineData(true, "Can't get user info. Please login to Steam and try again.")]
	public void SteamWithoutClientOrUserShowsItsMessage(bool _initialized, string _text)
	{
		Conf_Master.platform = 1;
		SteamManager.Initialized = _initialized;
		// With Steam off the shop shows the client message; with Steam on but no steamUser on the
		// server, steamUserInfo refuses.
		ShopScene.Open(d => d.Remove("steamUser"));
		Press("ClickPurchaseDiamonds");
		Assert.Equal(_text, Dialog);
	}

	[Theory]
	[InlineData(0, 300)]
	[InlineData(1, 1430)]
	public void SteamDeclinedClosesConnectingAndApprovedCredits(byte _authorized, int _diamonds)
	{
		Conf_Master.platform = 1;
		SteamManager.Initialized = true;
		ShopScene.Open();
		Press("ClickDiamonds", 2);
		Press("ClickPurchaseDiamonds");
		Assert.Equal("Connecting...", Dialog);
		// The server numbers orders from 1000, so the first key in steamOrders is this order. An
		// authorized response credits bag 2's first-time 1130, while a refusal closes Connecting
		// and leaves 300.
		ulong _order = ulong.Parse(((JProperty)Server["steamOrders"].First).Name);
		SteamCallbacks.Deliver(new MicroTxnAuthorizationResponse_t { m_ulOrderID = _order, m_bAuthorized = _authorized });
		ShopScene.Run();
		Assert.Equal(_authorized == 1, DialogueBox.Instance.gameObject.activeSelf);
		Assert.Equal(_diamonds, (int)Server["inventory"]["diamonds"]);
	}

	[Theory]
	[InlineData("EUR", "EUR 8.99")]
	[InlineData("JPY", "USD 9.99")]
	public void SteamPricesAreInTheUsersCurrencyOrUsd(string _currency, string _price)
	{
		Conf_Master.platform = 1;
		SteamManager.Initialized = true;
		// A EUR user sees the price in EUR, while a JPY user sees the USD price.
		ShopControl _shop = ShopScene.Open(d => d["steamUser"]["currency"] = _currency);
		Press("ClickDiamonds", 2);
		Assert.Equal(_price, _shop.diamondPriceLabel.text);
	}
}
