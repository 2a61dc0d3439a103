/*
 * Declares the game's shared enums, two small interfaces and callback delegates: card, faction and
 * effect attributes, guild, quest, reward, battle and platform states, and tween trigger and
 * direction settings in the AnimationOrTween namespace. Nothing here holds state or logic, since
 * every member is a type declaration. Enum members without explicit values take their positions as
 * integers starting at zero, so inserting or reordering members changes those integer values.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum Faction { ShrineAlliance, NatureForce, HellLegion, Empire, Dynasty }
public enum Rarity { Silver, Gold, Diamond, Legend, Epic }
public enum TargetCardSide { All, Ally, Enemy }
public enum TargetCardType { Unit, Magic, Trap }
public enum EffectCardType { Healing, Damage, Enhance, Weaken, Protect, Restrict, HPDeduct, Special }
public enum MiniCardUsage { Default, DeckDisplay, LibraryCard }
public enum EffectType { CurCD, CurHP, MaxCD, MaxHP, MinDmg, MaxDmg, AvgDmg, ArmorLevel, Destroy, Reborn, ArmorType, AttackTarget, HP, Faction }
public enum Gender { M, F }
public enum GuildRole {President, VicePresident, Member}
public enum GuildStatus {Normal, Disband}
public enum GuildWarInfoState {Unstart, Progress, Complete}
public enum PortraitType{
    Undefined,
    ShopItem, 
    LocalPlayer, 
    Friend, 
    OpponentInPro,
    InBattle,
    BattleHistory,
    Chat,
    SearchPlayer,
}
public enum RewardType { Referral, Referee, Ladder, TopUp, DailyMission, DailyLogin, BugReport ,GuildReward,Achieve,General,Member}
public enum FriendRequestStatus { New, Accepted }
public enum GuildRequestStatus { New, Accepted }
public enum QuestObjectiveType { CardType, Faction, CAP, TimeLimit, CardRemain, AttackTarget, AttackType, ArmorType, MaxATK, DEF, HP, CD }
public enum QuestObjectiveOperator { Equal, Lesser, Larger }
public enum QuestRewardType { Coins, Ruby, Diamond, Card }
public enum LadderSeasonState { Unstart, Progress, Complete }
public enum RoundStatus { NotOver, RoundOver, GameOver }
public enum TheBattleType {Practice,Bet,Loot,Ladder}
public enum Meter {Diamonds, MatchesCount, MatchesWin, BetProWin, HardcoreWin, LootCount, LootWin, LadderCount ,LadderWin, FriendlyCount,FirstTopUp}
public enum ShareType { ShareVersion, NewCard }
public enum Region { US, China, Japan, SEA, Europe, RoW}
public enum LocalDeviceType { Small_IOS, iPad }
public enum LocalPlatformType { Unknown, iOS, Android, Web, Editor, MacStore, SteamPC, SteamMac, SteamLinux, Amazon }
public enum ServerStatus { Good, Normal, Heavy, Overload }
public enum RandomTalkMode { None, Shop }

public enum LostCardState { UnSelected, Selected }
public enum SearchBattleState { Default, Search, Query, Canceling, Matched }
public enum IAPinType { Diamonds, Pack, Single, Item, Upgrade, Portrait}
public enum FirstTopUpReward{NotPaid, Paid, Claimed, PaidBefore}
public enum SpellEnhanceType{Int, TwoInt, Float }

public enum ItemType{ Portrait}


namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
	
	/// <summary>
	/// The explicit values give each direction a usable sign as an int: Reverse is -1, Forward is
	/// 1, and Toggle sits at 0 between them.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
	
	/// <summary>
	/// These values mirror Direction: DisableAfterReverse shares -1 with Reverse and
	/// DisableAfterForward shares 1 with Forward, so a condition and a Direction cast to int can be
	/// compared directly.
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

/// <summary>
/// Internal, so only code in the same assembly can implement or see it; implementers report a
/// single flag through a read-only property.
/// </summary>
internal interface ISingletonMonoBehaviour{
	bool isSingletonObject{ get; }
}

/// <summary>
/// Implementers return a Type, not an instance.
/// </summary>
public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}

/// <summary>
/// Returns an IEnumerator, so a handler can be stepped over several frames, for example as a Unity
/// coroutine, rather than finishing in one call.
/// </summary>
public delegate IEnumerator actionHandler(ActionEvent _actionEvent);
public delegate void statusUpdateHandler();
public delegate void manualHPHandler(int _curHP,int _maxHP);
public delegate void normalEventHandler();
/// <summary>
/// Both arguments arrive as strings, isError included, so callers work with its text rather than a
/// bool.
/// </summary>
public delegate void onRequestComplete(string isError, string json);
public delegate void onRequestLoading(float progress);
public delegate void onDialogClick();
