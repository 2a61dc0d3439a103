/*
 * Runs the in-game shop panel. It sells diamond bags for real money, through Google Play receipts
 * or, when Conf_Master.platform is 1, Steam microtransactions, and it sells card packs and coin or
 * ruby bags for in-game currency. The selection methods ClickDiamonds, ClickPack, ClickCoinsChest
 * and ClickRuby store the chosen id in fields and redraw the labels. The ClickPurchase methods
 * check balances and pass that stored id, with this gameObject, to the network components. The
 * success, failure and receipt handlers read the same stored fields, so the selection must stay
 * unchanged between a request and its reply. InitialShop opens the panel, ClickDone parks it
 * again, and Update animates the coin counter toward the latest balance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Steamworks;

public class ShopControl : MonoBehaviour
{
	public GameObject mainUIObject;
	/// <summary>
	/// Set in Start, so it points at whichever ShopControl started most recently.
	/// </summary>
	public static ShopControl Instance;
	
	/// <summary>
	/// Held in a field for the object's lifetime because Steamworks.NET stops delivering a Callback
	/// once it is garbage collected; a local variable would silence TxnAuthorization.
	/// </summary>
	protected Callback<MicroTxnAuthorizationResponse_t> m_TxnAuthorization;
    public GameObject iapTabObject;
    /// <summary>
    /// Indexes shopTrans and, through ChangeTab, is cast to IAPinType. Start sets it to 1 whenever
    /// the IAP tab object is hidden, so Initial's ChangeTab(curTabIndex) opens tab 1.
    /// </summary>
    int curTabIndex;
    public Transform[] shopTrans;
    public Shop_PortraitsControl shop_PortraitsControl;
    public Shop_VIPControl shop_VIPControl;
    public IceAppleStore iceAppleStore;
    public IceGooglePlayStore iceGooglePlayStore;
    public MacAppleStore macAppleStore;
    public Shop_UpgradeControl shop_UpgradeControl;
    /// <summary>
    /// Holds one "currency price" string per diamond bag, filled by UpdateProductPrices. It stays
    /// null until a Google product list or Steam user info is available, and until then
    /// UpdateDiamondDescription leaves the price label untouched.
    /// </summary>
    string[] diamondsPrice;
    public GameObject clerkClicker;
    public GameObject goToRewardsButton;
    
    /// <summary>
    /// ClickDone parks the whole panel at this position. Initial brings it back to x=0, y=0 and
    /// keeps its current z.
    /// </summary>
    Vector3 originalPos = new Vector3(-3000, -1500, -2000);
    Vector3 shopAwayPos = new Vector3(2000, 0, 0);
    Vector3 rewardsAwayPos = new Vector3(-1500, 0, 0);
    
    
    
    /// <summary>
    /// Mirrors the open tab and is set only in ChangeTab. AndroidPurchaseSuccessful and
    /// SameReceiptExist act only on Diamonds, and CloseCardsDisplay thanks the player only on Pack.
    /// </summary>
    public IAPinType iapType;
    /// <summary>
    /// Indexes the diamondBagValue arrays. Ids 5 and up are a membership package rather than a
    /// plain bag, and the code tests for them with &gt;=5 throughout.
    /// </summary>
    public int diamondIDtoPurchase;
    public UILabel[] diamondsValueLabels;
    public UILabel[] diamodnsOffLabels;
    public UILabel diamondNameLabel;
    public UILabel diamondDesLabel;
    public UILabel diamondPriceLabel;
    public GameObject buyDiamondsObject;
    public GameObject restoreDiamondsObject;
    public GameObject getDiamondsObject;
    public GameObject doubleRewardObject;
    public UILabel purchaseRewardsLabel;
    public GameObject packageExpireObject;
    public UILabel packageExpireLabel;
    public PackageDealControl packageDealControl;
    public SteamInitTxnNetwork steamInitTxnNetwork;
    
    /// <summary>
    /// Packs are numbered from 1: ClickPack shows cpDes[id-1], and RefreshDisplay calls ClickPack
    /// with this value before the player clicks anything.
    /// </summary>
    int packIDtoPurchase = 1;
    public GameObject buyPackButton;
    public GameObject limitStockObject;
    public UILabel limitLabel;
    public GameObject[] cpDes;
    public GameObject packCoinsPriceOjbect;
    public UILabel packCoinsPriceLabel;
    public GameObject packDiamondsPriceObject;
    public UILabel packPriceLabel;
    public GameObject packDiscountedPriceObject;
    public UILabel packDiscountedPriceLabel;
    public UILabel packPromotionTextLabel;
    public UILabel starsLabel;
    
    public PurchasePackNetwork purchasePackNetwork;
    public PurchaseItemNetwork purchaseItemNetwork;
    
    /// <summary>
    /// itemName and itemLevel record the selected coin or ruby bag. itemName decides which of
    /// ClickCoinsChest or ClickRuby RefreshDisplay replays and which cost table ClickPurchaseItem
    /// reads; the starting state is the coins bag at level 0.
    /// </summary>
    int itemLevel;
    string itemName = "coins";
    
    public UILabel itemNameLabel;
    public UILabel itemDesLabel;
    public Color[] itemDesColors;
    public GameObject priceCoinsObject;
    public UILabel itemPriceCoinsLabel;
    public GameObject rubyExplainLabel;
    public UILabel itemPriceLabel;
    public GameObject itemDiscountedPriceObject;
    public UILabel itemDiscountedPriceLabel;
    public UILabel itemPromotionTextLabel;
    
    public UILabel coinsLabel;
    public UILabel diamondsLabel;
    public UILabel rubiesLabel;
    
	/// <summary>
	/// currentShowCoins is the number shown in coinsLabel and targetShowCoins is the real balance.
	/// Update moves the first toward the second at increaseRate coins per second.
	/// </summary>
	int currentShowCoins;
	int targetShowCoins;
	int increaseRate;
	
	public BuyUpgradeNetwork buyUpgradeNetwork;

	// Use this for initialization
	void Start () 
	{
		// Instance is assigned first so other scripts can reach the shop at once. The portrait ids
		// and upgrade config are prepared before RefreshDisplay paints the pack and item labels.
		Instance = this;
		
		Conf_Master.InitialPortraitsID();
		InitialShopData();
		RefreshDisplay();
        // The Steam authorization callback is registered only on platform 1; on any other platform
        // m_TxnAuthorization stays null.
        if(Conf_Master.platform==1)
            m_TxnAuthorization = Callback<MicroTxnAuthorizationResponse_t>.Create( TxnAuthorization );
        
        // The IAP tab is hidden when IAP is disabled globally or the player's level is below
        // allowIAPlevel. For example, with allowIAPlevel 5 a level 3 player does not see it.
        if(!GlobalData.globalSetting.allowIAP)
        {
            curTabIndex=1;
            iapTabObject.SetActive(false);
        }
        else
        {
            if(GlobalData.player.level<GlobalData.globalSetting.allowIAPlevel)
            {
                curTabIndex=1;
                iapTabObject.SetActive(false);
            }
        }
	}
    
    /// <summary>
    /// NGUI's Localization sends OnLocalize when the language changes. Rebuilding the display
    /// re-fetches every text key for the current selections.
    /// </summary>
    public void OnLocalize(Localization loc)
    {
        RefreshDisplay();
    }
    
	/// <summary>
	/// Replays the last pack and item selections so their labels are rebuilt from current data. Any
	/// itemName other than "coins" or "rubies" leaves the item labels as they are.
	/// </summary>
	void RefreshDisplay()
	{
		ClickPack(packIDtoPurchase);
		if(itemName=="coins")
			ClickCoinsChest(itemLevel);
		else if(itemName=="rubies")
			ClickRuby(itemLevel);
	}
	
	/// <summary>
	/// An empty Upgrades list is taken to mean the config is not loaded, so reopening the shop does
	/// not load it again.
	/// </summary>
	void InitialShopData()
	{
		if(Conf_Upgrades.Upgrades.Count==0)
			Conf_Upgrades.Initial();
	}
    
    /// <summary>
    /// Moves the old tab off screen and the new one to the origin. Each tab gets its own x offset,
    /// 1500*(index+1), so tab 2 parks at x=4500. The tab index is also cast to IAPinType, so tab
    /// order has to match that enum. The portrait tab starts the portraits coroutine; every other
    /// tab reinitialises the VIP control.
    /// </summary>
    public void ChangeTab(int _newTab)
    {
        shopTrans[curTabIndex].localPosition = new Vector3(1500*(curTabIndex+1),0,0);
        shopTrans[_newTab].localPosition = Vector3.zero;
        curTabIndex=_newTab;
        iapType=(IAPinType)_newTab;
        if(iapType==IAPinType.Portrait)
            StartCoroutine(shop_PortraitsControl.Initial());
        else
            shop_VIPControl.Initial();
    }
	
	/// <summary>
	/// Fills Google prices first. On platform 1 with Steam user info, the Steam prices then replace
	/// them. The Google lookup is by SKU: for bag 2 it searches for GoogleDiamondsPrefix + "2" and
	/// shows priceCurrencyCode plus price.
	/// </summary>
	void UpdateProductPrices()
    {
        if (IceGooglePlayStore.products != null && IceGooglePlayStore.products.Count > 0)
        {
            diamondsPrice = new string[GlobalData.globalSetting.diamondBagValue.Length];
            for (int i = 0; i < GlobalData.globalSetting.diamondBagValue.Length; i++)
            {
                GoogleSkuInfo info = IceGooglePlayStore.products.Find(p => p.productId == Conf_Shop.GoogleDiamondsPrefix + i);
                diamondsPrice[i] = info.priceCurrencyCode + " " + info.price;
            }
        }
        
        // A currency missing from steamPrice falls back to the "USD" row, so the label shows "USD
        // " followed by the USD price for that bag.
        if(Conf_Master.platform==1 && IceSteamIAP.steamUserInfo!=null)
        {
            diamondsPrice = new string[GlobalData.globalSetting.diamondBagValue.Length];
            for(int i=0; i<GlobalData.globalSetting.diamondBagValue.Length; i++)
            {
                string _cur = IceSteamIAP.steamUserInfo.currency;
                if(!GlobalData.globalSetting.steamPrice.ContainsKey(_cur))
                {
                    _cur = "USD";
                }
                diamondsPrice[i] = _cur + " " + (GlobalData.globalSetting.steamPrice[_cur][i]);
            }
        }
        
        // Redraws the selected bag so the price label picks up the strings just built.
        UpdateDiamondDescription(diamondIDtoPurchase);
    }
    
    public IEnumerator InitialShop()
    {
        // Action(11) plays the clerk animation that shows on entry.
        ClerkGirlControl.Instance.Show(true);
        ClerkGirlControl.Instance.Action(11);
        Initial();
        clerkClicker.SetActive(true);
        // The button that leads to rewards is hidden in every scene except Main.
        if (Application.loadedLevelName != "Main")
        {
            goToRewardsButton.SetActive(false);
        }
        UpdateDiamondsIconsDes();
        yield return new WaitForEndOfFrame();
    }
    
    /// <summary>
    /// Brings the panel on screen and paints the balances. ClickDone reverses the home scroll
    /// change made here.
    /// </summary>
    void Initial()
    {
        if (MainControl.Instance != null)
        {
            // The home scroll panel stays disabled while the shop is open and is re-enabled in
            // ClickDone.
            MainControl.Instance.scrollHomePanel.enabled = false;
        }
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
        coinsLabel.text=GlobalData.inventory.coins+"";
        diamondsLabel.text=GlobalData.inventory.diamonds+"";
        rubiesLabel.text=GlobalData.inventory.rubies+"";
        
        // Both counters start equal, so Update has nothing to animate until UpdateNewCoinsValue
        // changes the target.
        currentShowCoins = targetShowCoins = GlobalData.inventory.coins;
        
        // Calling ChangeTab with the current index first moves that tab away and then back to
        // zero, so it ends up shown and its control is reinitialised.
        ChangeTab(curTabIndex);
        
        UpdateProductPrices();
    }
    
    #region Diamonds
    /// <summary>
    /// UpdateProductPrices already redraws the description, and the explicit call after it redraws
    /// it again with the same id.
    /// </summary>
    public void ClickDiamonds(int _id)
    {
        diamondIDtoPurchase = _id;
        UpdateDiamondsIconsDes();
        UpdateProductPrices();
        UpdateDiamondDescription(_id);
        
    }
    
    /// <summary>
    /// Loops over diamondBagValue.Length entries, so diamondsValueLabels and diamodnsOffLabels need
    /// at least that many elements. Entries 5 and up show the bag value plus a package line and
    /// leave their off label alone.
    /// </summary>
    void UpdateDiamondsIconsDes()
    {
        for (int i = 0; i < GlobalData.globalSetting.diamondBagValue.Length; i++)
        {
            diamondsValueLabels[i].text = "x ";
            if(i>=5)
            {
                diamondsValueLabels[i].text+= GlobalData.globalSetting.diamondBagValue[i] + "\n" +
                                             string.Format(IceCommon.GetText("MainScreen_Shop_Package_Value"), GlobalData.globalSetting.membership);
            }
            else
            {
                // Picks the bag value: the first-time value takes priority over the bonus value,
                // and the plain value is used otherwise.
                int _value=0;
                if(GlobalData.player.firstBonus)
                    _value=GlobalData.globalSetting.diamondBagValueFirstTime[i];
                else if(GlobalData.player.doubleBonus)
                    _value=GlobalData.globalSetting.diamondBagValueBonus[i];
                else
                    _value=GlobalData.globalSetting.diamondBagValue[i];
                diamondsValueLabels[i].text+= _value;
                int _original=GlobalData.globalSetting.diamondBagValueOriginal[i];
                // The bonus percentage is measured against the original value with integer
                // division. For example, original 100 and value 200 gives "+ 100%", while original
                // 300 and value 350 gives 50*100/300 = 16, shown as "+ 16%". A bonus of zero or
                // less hides the label.
                int _bonus=_value-_original;
                if(_bonus>0)
                {
                    diamodnsOffLabels[i].gameObject.SetActive(true);
                    diamodnsOffLabels[i].text="+ "+_bonus*100/_original+"% "+IceCommon.GetText("MainScreen_Function_SellCards_Bonus");
                }
                else
                    diamodnsOffLabels[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Builds the name, description, price and button state for one bag. The bonus branches set the
    /// text first, and ids 5 and up then overwrite the name and description whichever branch ran.
    /// </summary>
    public void UpdateDiamondDescription(int _id)
    {
        diamondNameLabel.text = IceCommon.GetText("MainScreen_Shop_Diamonds_Name" + _id);

        string _diaDes = "";
        // Under the first-time bonus, the description shows the boosted value with the original
        // value in parentheses. The double-reward badge is turned off again for ids 5 and up.
        if(GlobalData.player.firstBonus)
        {
            doubleRewardObject.SetActive(true);
            if(_id>=5)
                doubleRewardObject.SetActive(false);
            purchaseRewardsLabel.text = IceCommon.GetText("MainScreen_Shop_Doubled_Notice");
            _diaDes = GlobalData.globalSetting.diamondBagValueFirstTime[_id] + " " + IceCommon.GetText("Diamonds");
            string _extraValue = "\n(" + IceCommon.GetText("MainScreen_Shop_Doubled") + ": " + GlobalData.globalSetting.diamondBagValueOriginal[_id] + " )";
            _diaDes += _extraValue;
        }
        else if(GlobalData.player.doubleBonus)
        {
            doubleRewardObject.SetActive(true);
            if(_id>=5)
                doubleRewardObject.SetActive(false);
            purchaseRewardsLabel.text = IceCommon.GetText("MainScreen_Shop_RoyalPurchase_Notice");
            _diaDes = GlobalData.globalSetting.diamondBagValueBonus[_id] + " " + IceCommon.GetText("Diamonds");
            // Shows half the original value as a float. An original of 120 prints "60" and an
            // original of 75 prints "37.5".
            string _extraValue = "\n(" + IceCommon.GetText("MainScreen_Shop_50Extra") + ": " + (GlobalData.globalSetting.diamondBagValueOriginal[_id]*0.5f) + " )";
            _diaDes += _extraValue;
        }
        else
        {
            doubleRewardObject.SetActive(false);
            _diaDes = GlobalData.globalSetting.diamondBagValue[_id] + " " + IceCommon.GetText("Diamonds");
            if (Conf_Shop.diamondBagBounus[_id] > 0)
            {
                string _bounus = "\n(" + IceCommon.GetText("MainScreen_Shop_InclBonus") + ": " + Conf_Shop.diamondBagBounus[_id] + " )";
                _diaDes += _bounus;
            }
        }
        
        if(_id>=5)
        {
            diamondNameLabel.text = string.Format(IceCommon.GetText("MainScreen_Shop_Package_New"), GlobalData.globalSetting.membership);
            _diaDes = GlobalData.globalSetting.diamondBagValue[_id] + " " + IceCommon.GetText("Diamonds");
            _diaDes += "\n" + string.Format(IceCommon.GetText("MainScreen_Shop_Package_Explain"),
                                            GlobalData.globalSetting.memberPerDay, GlobalData.globalSetting.membership);
            // The expiry line appears only when the membership time is still after
            // localRunningClock. The date is written year-month-day with no zero padding.
            float _remainTime = (float)(GlobalData.inventory.membership-Main_Sync.localRunningClock).TotalSeconds;
            if(_remainTime>0)
            {
                packageExpireObject.SetActive(true);
                packageExpireLabel.text = GlobalData.inventory.membership.Year+"-"+GlobalData.inventory.membership.Month+"-"+GlobalData.inventory.membership.Day;
            }
            else
            {
                packageExpireObject.SetActive(false);
            }
        }
        else
        {
            packageExpireObject.SetActive(false);
        }
        
        diamondDesLabel.text = _diaDes;
        if (diamondsPrice != null)
        {
            diamondPriceLabel.text = diamondsPrice[_id];
        }
        
        // When a Google purchase for this SKU is still unconsumed and restore is allowed, the
        // restore button replaces the buy button. With restore disallowed, buy is always shown.
        bool _showBuyObject = true;
        GooglePurchase _google = HasUnconsumedPurchase(_id);
        if (_google != null)
        {
            _showBuyObject = false;
        }
        
        if (GlobalData.globalSetting.allowRestore)
        {
            buyDiamondsObject.SetActive(_showBuyObject);
            restoreDiamondsObject.SetActive(!_showBuyObject);
        }
        else
        {
            buyDiamondsObject.SetActive(true);
            restoreDiamondsObject.SetActive(false);
        }
        getDiamondsObject.SetActive(false);
        packageDealControl.IfShow();
        if(_id>=5)
            packageDealControl.UpdateActions();
    }
    
    /// <summary>
    /// Any unconsumed Google purchase for the selected bag is sent to the server first, so the
    /// player is not charged a second time. Only when none exists does a new purchase start.
    /// </summary>
    void ClickPurchaseDiamonds()
    {
        GooglePurchase _google = HasUnconsumedPurchase(diamondIDtoPurchase);
        if (_google != null)
        {
            DebugUI.Log_UI("Android purchase unconsumed exist");
            AndroidPurchaseSuccessful(_google);
        }
        else
        {
            if(Conf_Master.platform==1)
            {
                // The Steam path needs both an initialized Steam client and fetched user info.
                // Either one missing shows a notice and stops before any network call.
                if(!SteamManager.Initialized)
                {
                    DialogueBox.Instance.Notify(string.Empty, IceCommon.GetText("Steam not initialized. Please start Steam client and try again."), "OK");
                    return;
                }
                if(IceSteamIAP.steamUserInfo==null)
                {
                    DialogueBox.Instance.Notify(string.Empty, IceCommon.GetText("Can't get user info. Please login to Steam and try again."), "OK");
                    return;
                }
                // The "Connecting" dialog stays open until TxnAuthorization closes it or the
                // server reply handlers replace it.
                DialogueBox.Instance.Create("Shop", IceCommon.GetText("Connecting"));
                steamInitTxnNetwork.InitTxn(diamondIDtoPurchase, gameObject);
            }
            else
            {
                purchaseItemNetwork.Purchase("diamonds", diamondIDtoPurchase.ToString(), "cash", gameObject);
            }
        }
    }
    
    /// <summary>
    /// Steam reports the overlay result here. m_bAuthorized 0 means the player declined, so only
    /// the connecting dialog is closed. Otherwise the Steam order id goes to the server for the
    /// current diamondIDtoPurchase, which must still be the id given to InitTxn.
    /// </summary>
    void TxnAuthorization(MicroTxnAuthorizationResponse_t pCallback)
    {
        DebugUI.Log_UI("m_bAuthorized: "+pCallback.m_bAuthorized);
        if(pCallback.m_bAuthorized==0)
        {
            DialogueBox.Instance.Close();
        }
        else
        {
            purchaseItemNetwork.SendServerRequest("diamonds", diamondIDtoPurchase.ToString(), "money", pCallback.m_ulOrderID.ToString(), string.Empty, gameObject);
        }
    }
    
    /// <summary>
    /// Only bags below 5 read a value, so for membership ids _diaValue stays 0 in the message
    /// formats. Mission progress always counts the original value, not the boosted one: with
    /// first-time 200 and original 100, the player sees 200 and missions gain 100.
    /// </summary>
    public void PurchaseDiamondsSuccess(PurchaseItemDataObject _data)
    {
        int _diaValue = 0;
        if(diamondIDtoPurchase<5)
        {
            if(GlobalData.player.firstBonus)
            {
                _diaValue = GlobalData.globalSetting.diamondBagValueFirstTime[diamondIDtoPurchase];
                GlobalData.missionPlayerProgress.diamonds+=GlobalData.globalSetting.diamondBagValueOriginal[diamondIDtoPurchase];
            }
            else if (GlobalData.player.doubleBonus)
            {
                _diaValue = GlobalData.globalSetting.diamondBagValueBonus[diamondIDtoPurchase];
                GlobalData.missionPlayerProgress.diamonds+=GlobalData.globalSetting.diamondBagValueOriginal[diamondIDtoPurchase];
            }
            else
            {
                _diaValue = GlobalData.globalSetting.diamondBagValue[diamondIDtoPurchase];
                GlobalData.missionPlayerProgress.diamonds+=GlobalData.globalSetting.diamondBagValueOriginal[diamondIDtoPurchase];
            }
        }
        
        Dictionary<string, onDialogClick> _d = new Dictionary<string, onDialogClick>();
        // Bags 0 to 2 and membership ids get the normal thanks; bags 3 and 4 get the great thanks.
        if(diamondIDtoPurchase<3 || diamondIDtoPurchase>=5)
            _d.Add("OK", ClerkNormalThank);
        else
            _d.Add("OK", ClerkGreatThank);
        
        string _msg = string.Format(IceCommon.GetText("MainScreen_Shop_Buy_Diamonds_Success"), _diaValue);
        if(diamondIDtoPurchase>=5)
            _msg = string.Format(IceCommon.GetText("MainScreen_Shop_Buy_Membership_Success"), _diaValue);
        // The guild wording and local contribution apply only when the server returned honours and
        // the player has a guild.
        if(_data.honours>0 && GlobalData.guild!=null)
        {
            if(diamondIDtoPurchase>=5)
                _msg = string.Format(IceCommon.GetText("MainScreen_Shop_Buy_Membership_Success_Guild"), _diaValue, _data.honours);
            else
                _msg = string.Format(IceCommon.GetText("MainScreen_Shop_Buy_Diamonds_Success_Guild"), _diaValue, _data.honours);
            GlobalData.guild.AddLocalContribution(_data.honours);
        }
        
		DialogueBox.Instance.Create("Shop", _msg, _d, false, false);
        GlobalData.player.paid = true;
        
        // The first-time bonus ends after any diamond purchase, membership included. The double
        // bonus ends only after a plain bag.
        GlobalData.player.firstBonus = false;
        
        if(diamondIDtoPurchase <5)
            GlobalData.player.doubleBonus=false;
        
        if(diamondIDtoPurchase>=5)
        {
            // The membership expiry is taken from the server reply rather than computed here.
            GlobalData.inventory.membership=_data.membership;
        }
        if(GlobalData.player.firstTopUpReward==FirstTopUpReward.NotPaid)
            GlobalData.player.firstTopUpReward=FirstTopUpReward.Paid;
		// Consuming the Google SKU lets the bag be bought again and stops HasUnconsumedPurchase
		// from finding it. ClickDiamonds then redraws everything, because the bonus flags have
		// just changed.
		string _googleID = Conf_Shop.GoogleDiamondsPrefix + diamondIDtoPurchase;
		GoogleIAB.consumeProduct(_googleID);
        ClickDiamonds(diamondIDtoPurchase);
    }
    #endregion
    
    #region CardPack
    /// <summary>
    /// Selects a pack and redraws its stock, description, price and star range.
    /// </summary>
    public void ClickPack(int _id)
    {
        packIDtoPurchase = _id;
        buyPackButton.SetActive(true);
        // For a limited pack, a quantity of zero or less hides the buy button and shows the
        // no-stock text. Otherwise the remaining count is appended to the label.
        if (GlobalData.packsLimit[packIDtoPurchase])
        {
            limitStockObject.SetActive(true);
            if(GlobalData.packsQuantity[packIDtoPurchase]<=0)
            {
                limitLabel.text = IceCommon.GetText("MainScreen_Shop_Tab_CardPack_Common_NoStock");
                buyPackButton.SetActive(false);
            }
            else
            {
                limitLabel.text = IceCommon.GetText("MainScreen_Shop_Tab_CardPack_Common_LimitStock") + GlobalData.packsQuantity[packIDtoPurchase];
            }
        }
        else
        {
            limitStockObject.SetActive(false);
        }
        
        int _index = _id - 1;
        for (int i = 0; i < cpDes.Length; i++)
        {
            if (i == _index)
            {
                cpDes[i].SetActive(true);
            }
            else
            {
                cpDes[i].SetActive(false);
            }            
        }
        // The newly activated description receives OnLocalize so its texts match the current
        // language. Receivers are optional.
        cpDes[_index].BroadcastMessage("OnLocalize", Localization.instance, SendMessageOptions.DontRequireReceiver);
        if (GlobalData.globalSetting.cardPackCost != null)
        {
            // Each cost entry is read by key, and the dictionary indexer throws if "cash" is
            // absent. A "cash" value above zero means the pack is priced in diamonds; otherwise it
            // is priced in coins.
            Dictionary<string, int> _data = GlobalData.globalSetting.cardPackCost[packIDtoPurchase];
            packDiamondsPriceObject.SetActive(_data["cash"]>0);
            packCoinsPriceOjbect.SetActive(!packDiamondsPriceObject.activeSelf);
            if (_data["cash"] > 0)
            {
                packPriceLabel.text = _data["cash"] + "";
                if(GlobalData.globalSetting.itemDiscount!=0)
                {
                    packDiscountedPriceObject.SetActive(true);
                    packDiscountedPriceLabel.text = IceCommon.GetDiscountedPrice(_data["cash"]) + "";
                    // The discount is shown as a percentage, so an itemDiscount of 0.2 prints
                    // "20%". Only diamond prices get a discounted line.
                    packPromotionTextLabel.text = string.Format(IceCommon.GetText("MainScreen_Shop_Tab_CardPack_Common_Promotion"), (GlobalData.globalSetting.itemDiscount*100+"%"));
                }
                else
                {
                    packDiscountedPriceObject.SetActive(false);
                }
            }
            else
            {
                packCoinsPriceLabel.text = _data["coins"] + "";
            }
        }
        // Conf_Shop.cardPackStars is indexed [packId, 0] for the lowest star count and [packId, 1]
        // for the highest.
        starsLabel.text = Conf_Shop.cardPackStars[_id, 0] + " - " + Conf_Shop.cardPackStars[_id, 1];
    }
    
    /// <summary>
    /// Checks the balance against the discounted diamond price, the same figure the label shows, or
    /// against the undiscounted coin price. No balance is deducted here; the purchase goes to
    /// purchasePackNetwork.
    /// </summary>
    void ClickPurchasePack()
    {
        Dictionary<string, int> _data = GlobalData.globalSetting.cardPackCost[packIDtoPurchase];
        if (_data["cash"] > 0)
        {
            int _diaCost = IceCommon.GetDiscountedPrice(_data["cash"]);
            if (GlobalData.inventory.diamonds < _diaCost)
            {
                DialogueBox.Instance.Notify(string.Empty, IceCommon.GetText("MainScreen_Shop_Dialogue_InSufficient_Diamonds"), "OK");
                return;
            }
        }
        else
        {
            if (GlobalData.inventory.coins < _data["coins"])
            {
                DialogueBox.Instance.Notify(string.Empty, IceCommon.GetText("MainScreen_Shop_Dialogue_InSufficient_Coins"), "OK");
                return;
            }
        }
        purchasePackNetwork.Purchase(packIDtoPurchase);
    }
    
    /// <summary>
    /// Shows the received cards and records them locally. Stock is decremented for every pack, and
    /// ClickPack then redraws it; the stock label is visible only for limited packs.
    /// </summary>
    void PurchasePackSuccess(List<int> _pack)
    {
        DialogueBox.Instance.Close();
        NewCardsDisplayControl.Instance.Initialize(_pack, packIDtoPurchase, gameObject);
        IceCommon.UpdateLocalPurchasedCards(_pack);
        ClerkGirlControl.Instance.Show(false);
        GlobalData.packsQuantity[packIDtoPurchase]--;
        ClickPack(packIDtoPurchase);
        IceSteamAchievenments.Instance.UnlockActionAchievement(Achievement.ACTION_SHOPPER);
    }
    
    /// <summary>
    /// Thanks the player only when the Pack tab is open. Packs below 5 get the normal thanks and
    /// the others the great thanks.
    /// </summary>
    public void CloseCardsDisplay()
    {
        ClerkGirlControl.Instance.Show(true);
        if (iapType == IAPinType.Pack)
        {
            if (packIDtoPurchase < 5)
            {
                ClerkNormalThank();
            }
            else
            {
                ClerkGreatThank();
            }
        }
    }
    #endregion
    
    #region coins/rubies purchase
    /// <summary>
    /// Coin bags always cost diamonds. Ruby bags cost coins when _currency is "coins" and diamonds
    /// otherwise. Only the diamond cost is discounted before the balance check, and a cost of 0
    /// skips that check.
    /// </summary>
    void ClickPurchaseItem(string _currency)
    {
        int _diaCost = 0;
        int _coinsCost = 0;
        if (itemName == "coins")
        {
            _diaCost = GlobalData.globalSetting.coinsBagCost[itemLevel];
        }
        else if (itemName == "rubies")
        {
            if (_currency == "coins")
            {
                _coinsCost = GlobalData.globalSetting.rubiesBagCoinsCost[itemLevel];
            }
            else
            {
                _diaCost = GlobalData.globalSetting.rubiesBagCost[itemLevel];
            }
        }
        DebugUI.Log_UI("diamondPrice "+_diaCost);
        DebugUI.Log_UI("coinsPrice "+_coinsCost);
        if (_diaCost > 0)
        {
            _diaCost = IceCommon.GetDiscountedPrice(_diaCost);
            if (GlobalData.inventory.diamonds < _diaCost)
            {
                DialogueBox.Instance.Notify(string.Empty, IceCommon.GetText("MainScreen_Shop_Dialogue_InSufficient_Diamonds"), "OK");
                return;
            }
        }
        if (_coinsCost > 0 && GlobalData.inventory.coins < _coinsCost)
        {
            DialogueBox.Instance.Notify(string.Empty, IceCommon.GetText("MainScreen_Shop_Dialogue_InSufficient_Coins"), "OK");
            return;
        }

        // The currency string is forwarded to the server exactly as it was passed in.
        purchaseItemNetwork.Purchase(itemName, itemLevel.ToString(), _currency, gameObject);
    }

    #region Coins
    /// <summary>
    /// The name key is built from level+1, so level 0 reads "MainScreen_Shop_Items_Coins1_Name".
    /// Coins use itemDesColors[0] and rubies use itemDesColors[1].
    /// </summary>
    void ClickCoinsChest(int _itemLevel)
    {
        itemName = "coins";
        itemLevel = _itemLevel;
        itemNameLabel.text = IceCommon.GetText("MainScreen_Shop_Items_Coins" + (itemLevel + 1) + "_Name");        
        string _des = GlobalData.globalSetting.coinsBagValue[_itemLevel] + " " + IceCommon.GetText("Coins");
        if (Conf_Shop.coinsBagBounus[_itemLevel] > 0)
        {
            string _bounus = "\n(" + IceCommon.GetText("MainScreen_Shop_Bonus") + " " + Conf_Shop.coinsBagBounus[_itemLevel] + " )";
            _des += _bounus;
        }
        itemDesLabel.text = _des;
        itemDesLabel.color = itemDesColors[0];
        itemPriceLabel.text = GlobalData.globalSetting.coinsBagCost[_itemLevel] + "";
        if(GlobalData.globalSetting.itemDiscount!=0)
        {
            itemDiscountedPriceObject.SetActive(true);
            itemDiscountedPriceLabel.text = IceCommon.GetDiscountedPrice(GlobalData.globalSetting.coinsBagCost[_itemLevel]) + "";
            itemPromotionTextLabel.text = string.Format(IceCommon.GetText("MainScreen_Shop_Tab_CardPack_Common_Promotion"), (GlobalData.globalSetting.itemDiscount*100+"%"));
        }
        else
        {
            itemDiscountedPriceObject.SetActive(false);
        }
        rubyExplainLabel.SetActive(false);
        priceCoinsObject.SetActive(false);
    }
    
    /// <summary>
    /// Only shows the message and unlocks the achievement. Balance labels change only through the
    /// UpdateNew and UpdateDiamondsValues methods. Levels 0 and 1 get the normal thanks, and higher
    /// levels the great thanks.
    /// </summary>
    public void PurchaseCoinsSuccess()
    {
        int _coinsValue = GlobalData.globalSetting.coinsBagValue[itemLevel];
        Dictionary<string, onDialogClick> _d = new Dictionary<string, onDialogClick>();
        if(itemLevel<2)
            _d.Add("OK", ClerkNormalThank);
        else
            _d.Add("OK", ClerkGreatThank);
        string _msg = string.Format(IceCommon.GetText("MainScreen_Shop_Buy_Coins_Success"), _coinsValue);
        DialogueBox.Instance.Create("Shop", _msg, _d, false, false);
        IceSteamAchievenments.Instance.UnlockActionAchievement(Achievement.ACTION_SHOPPER);
    }
    #endregion

    #region Rubies
    /// <summary>
    /// Selecting a ruby bag also shows the ruby explanation label, which ClickCoinsChest hides.
    /// </summary>
    void ClickRuby(int _itemLevel)
    {
        itemName = "rubies";
        itemLevel = _itemLevel;
        itemNameLabel.text = IceCommon.GetText("MainScreen_Shop_Items_Rubies" + (itemLevel + 1) + "_Name");
        string _des = GlobalData.globalSetting.rubiesBagValue[_itemLevel] + " " + IceCommon.GetText("Rubies");
        if (Conf_Shop.rubiesBagBounus[_itemLevel] > 0)
        {
            string _bounus = " (" + IceCommon.GetText("MainScreen_Shop_Bonus") + " " + Conf_Shop.rubiesBagBounus[_itemLevel] + " )";
            _des += _bounus;
        }
        itemDesLabel.text = _des;
        itemDesLabel.color = itemDesColors[1];
        itemPriceLabel.text = GlobalData.globalSetting.rubiesBagCost[_itemLevel] + "";
        if(GlobalData.globalSetting.itemDiscount!=0)
        {
            itemDiscountedPriceObject.SetActive(true);
            itemDiscountedPriceLabel.text = IceCommon.GetDiscountedPrice(GlobalData.globalSetting.rubiesBagCost[_itemLevel]) + "";
        }
        else
        {
            itemDiscountedPriceObject.SetActive(false);
        }
        rubyExplainLabel.SetActive(true);
        priceCoinsObject.SetActive(false);
    }

    public void PurchaseRubiesSuccess()
    {
        int _rubiesValue = GlobalData.globalSetting.rubiesBagValue[itemLevel];
        Dictionary<string, onDialogClick> _d = new Dictionary<string, onDialogClick>();
        if(itemLevel<2)
            _d.Add("OK", ClerkNormalThank);
        else
            _d.Add("OK", ClerkGreatThank);
        string _msg = string.Format(IceCommon.GetText("MainScreen_Shop_Buy_Rubies_Success"), _rubiesValue);
		DialogueBox.Instance.Create("Shop", _msg, _d, false, false);
        IceSteamAchievenments.Instance.UnlockActionAchievement(Achievement.ACTION_SHOPPER);
        IceSteamAchievenments.Instance.UnlockActionAchievement(Achievement.ACTION_SHOPPER);
    }
    #endregion
    #endregion

    #region clerk thank
    /// <summary>
    /// Action(7) here and Action(8) in ClerkGreatThank are the clerk reactions. Both close the
    /// dialog and, for a membership id, try today's package claim.
    /// </summary>
    public void ClerkNormalThank()
    {
        ClerkGirlControl.Instance.Action(7);
        DialogueBox.Instance.Close();
        if(diamondIDtoPurchase>=5)
        {
            ClaimPackageInstantly();
        }
    }
    
    public void ClerkGreatThank()
    {
        ClerkGirlControl.Instance.Action(8);
        DialogueBox.Instance.Close();
        if(diamondIDtoPurchase>=5)
        {
            ClaimPackageInstantly();
        }
    }
    
    /// <summary>
    /// Compares year-month-day strings, so only the calendar day matters. A claim earlier on the
    /// same day at any hour blocks this one; a claim on any earlier day lets ClaimPackage run.
    /// </summary>
    void ClaimPackageInstantly()
    {
        string _nowDate = Main_Sync.localRunningClock.Year+"-"+
                          Main_Sync.localRunningClock.Month+"-"+
                          Main_Sync.localRunningClock.Day;
        string _claimDate = GlobalData.inventory.memberClaimDate.Year+"-"+
                            GlobalData.inventory.memberClaimDate.Month+"-"+
                            GlobalData.inventory.memberClaimDate.Day;
        if(_nowDate!=_claimDate)
        {
            packageDealControl.ClaimPackage();
        }
    }
    #endregion
    
    #region Show new value
    /// <summary>
    /// Sets the count-up speed to 70% of the gap per second, with a minimum of 200. Showing 1000
    /// with a new value of 5000 gives 2800/s, about 1.4 s. A gap of 100 gives 70, raised to 200,
    /// about 0.5 s. A lower new value gives a negative rate, which is raised to 200, and Update
    /// then snaps straight down to the target.
    /// </summary>
    public void UpdateNewCoinsValue(int _newValue)
    {
        if (GlobalData.inventory.coins == _newValue)
            return;

        GlobalData.inventory.coins = _newValue;
        targetShowCoins = _newValue;
        increaseRate=(int)((targetShowCoins-currentShowCoins)*0.7f);
        
        if(increaseRate<200)
            increaseRate=200;
        AudioController.Play("Shop_Coins");
    }
    
    /// <summary>
    /// Diamonds change at once, with no count-up, and nothing happens when the value is unchanged.
    /// </summary>
    public void UpdateDiamondsValues(int _newValue)
	{
        if (GlobalData.inventory.diamonds == _newValue)
            return;
        
		GlobalData.inventory.diamonds = _newValue;
        diamondsLabel.text= GlobalData.inventory.diamonds +"";
        AudioController.Play("Shop_Diamond");
	}

    /// <summary>
    /// Has no equality check, so the ruby sound plays even when the value is the same.
    /// </summary>
    public void UpdateNewRubiesValue(int _newValue)
    {
        GlobalData.inventory.rubies = _newValue;
        rubiesLabel.text= GlobalData.inventory.rubies +"";
        AudioController.Play("Shop_Ruby");
    }
    
    /// <summary>
    /// Each frame adds increaseRate*deltaTime truncated to an int. At 200/s and 60 fps that is 3
    /// coins per frame. Any overshoot is clamped to the target.
    /// </summary>
    void Update()
    {
        if(currentShowCoins==targetShowCoins)
            return;
        
        if(currentShowCoins<targetShowCoins)
        {
            currentShowCoins+= (int)(increaseRate*Time.deltaTime);
        }
        
        if(currentShowCoins>targetShowCoins)
        {
            currentShowCoins=targetShowCoins;
        }
        
        coinsLabel.text=currentShowCoins+"";
    }
    #endregion
    
    /// <summary>
    /// Sends the Google receipt JSON and signature to the server as a "money" diamond purchase. The
    /// receipt is forwarded only when the Diamonds tab is open; on any other tab nothing is sent.
    /// </summary>
    public void AndroidPurchaseSuccessful(GooglePurchase purchase)
	{
		switch (iapType)
        {
            case IAPinType.Diamonds:
                purchaseItemNetwork.SendServerRequest("diamonds", 
					diamondIDtoPurchase.ToString(), "money",purchase.originalJson, purchase.signature, gameObject);
                break;
            default:
                break;
        }
	}
    
    /// <summary>
    /// Must be run with StartCoroutine. It consumes the stored SKU, waits two seconds, then starts
    /// a fresh "cash" purchase for the same bag, and only on the Diamonds tab.
    /// </summary>
    public IEnumerator SameReceiptExist() 
    {
        DebugUI.Log_UI("SameReceiptExist");
        if (iapType == IAPinType.Diamonds)
        {
            string _sku = Conf_Shop.GoogleDiamondsPrefix + diamondIDtoPurchase;
            GoogleIAB.consumeProduct(_sku);
            yield return new WaitForSeconds(2f);
            purchaseItemNetwork.Purchase("diamonds", diamondIDtoPurchase.ToString(), "cash", gameObject);
        }
    }

    /// <summary>
    /// Redrawing the description restores the buy or restore button for the selected bag after the
    /// error.
    /// </summary>
    void ItemIDNotMatch(string _reason)
    {
        DialogueBox.Instance.Notify("Error", _reason, "OK");
        UpdateDiamondDescription(diamondIDtoPurchase);
    }
    /// <summary>
    /// A failure is first checked against Google's unconsumed purchases. If one exists, its receipt
    /// is sent as a success; only otherwise is the failure shown.
    /// </summary>
    public void PurchaseFailed(string _msg)
    {
        GooglePurchase _google = HasUnconsumedPurchase(diamondIDtoPurchase);
        if (_google != null)
        {
            AndroidPurchaseSuccessful(_google);
        }
        else
        {
            DialogueBox.Instance.Notify("Shop", IceCommon.GetText("MainScreen_Shop_Dialogue_PurchaseFailed"), "OK");
            UpdateDiamondDescription(diamondIDtoPurchase);
        }
    }
    public void PurchaseCancelled(string _msg)
    {
        DialogueBox.Instance.Notify("Shop", IceCommon.GetText("MainScreen_Shop_Dialogue_PurchaseCancelled"), "OK");
    }
    
    
    /// <summary>
    /// Parks the panel, hides the clerk and re-enables the home scroll, then tells the current
    /// scene the shop closed. In Enhancing, Battle and Campaign the named object must exist,
    /// because SendMessage is called on the result of GameObject.Find.
    /// </summary>
    IEnumerator ClickDone()
    {	
        transform.localPosition = originalPos;
        ClerkGirlControl.Instance.Show(false);

        if (MainControl.Instance != null)
        {
            MainControl.Instance.scrollHomePanel.enabled = true;
            MainControl.Instance.UpdateTabDisplay();
        }
        if (Application.loadedLevelName == "Enhancing")
            GameObject.Find("EnhancingPanel").SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		else if(Application.loadedLevelName=="Battle")
			GameObject.Find("4 ReviveCards").SendMessage("AfterShopping", SendMessageOptions.DontRequireReceiver);
		else if(Application.loadedLevelName=="Campaign")
			GameObject.Find("CampaignOnScreen").SendMessage("AfterShopping", SendMessageOptions.DontRequireReceiver);
        
		yield return new WaitForEndOfFrame();
    }
    
	/// <summary>
	/// Refreshes the Google inventory for every configured SKU, then searches
	/// IceGooglePlayStore.purchases for the diamond SKU. It returns null when that list is null or
	/// holds no match.
	/// </summary>
	public static GooglePurchase HasUnconsumedPurchase(int _diamondID)
    {
        GoogleIAB.queryInventory(Conf_Shop.googleProductSkus);
        if (IceGooglePlayStore.purchases != null)
        {
            string _sku = Conf_Shop.GoogleDiamondsPrefix + _diamondID;
            DebugUI.Log_UI("Checking HasUnconsumedPurchase sku: " + _sku);
            GooglePurchase _google = IceGooglePlayStore.purchases.Find(p => p.productId == _sku);
            if (_google != null)
            {
                return _google;
            }
        }
        DebugUI.Log_UI("No matched unconsumedPurchase: ");
        return null;
    }
}
