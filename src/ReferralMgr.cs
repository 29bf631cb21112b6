/*
 * Holds referral configuration and promotion definitions parsed from JSON, and answers which
 * referral promotions apply to the user's current campaign and which one the user was last
 * rewarded for. ParsePromotions groups promotions by campaign, and every query goes through
 * GetCampaignId, which picks the user's own campaign once they hold rewards and otherwise the
 * configured default. ParseReferral and ParsePromotions must run before the queries that read the
 * fields they fill. The inviter's user id is taken from attribution data when attribution changes,
 * and it is kept in PlayerPrefs along with a redeemed flag and a display counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor.Analytics;

public class ReferralMgr : ILogicMgr {

	public enum Duration{
		Year,
		Month,
		Week,
		Day
	}

	/// <summary>
	/// These three PlayerPrefs keys keep the inviter id, the redeemed flag (1 or 0) and the
	/// ShouldShow counter across sessions.
	/// </summary>
	private const string PLAYERPREF_KEY_INVITED_BY_USERID = "INVITED_BY_USERID";
	private const string PLAYERPREF_KEY_INVITATION_REDEEMED = "INVITATION_REDEEMED";
	private const string PLAYERPREF_KEY_REFERRAL_TIMES = "REFERRAL_TIMES";

	private Dictionary<string, List<PromotionDef>> m_promotions;
	private List<PromotionDef> m_currentReferralPromotions;
	private string m_currentReferralCampaign;
	private List<string> buttonsEnabled = new List<string>();

	private string m_invitationUserId;

	private bool m_invitationRedeemed;

	private Dictionary<string, object> urls;
	private Dictionary<string, object> texts;

	private int timesToShow;
	private string defaultCampaign;

	private const string INCENTIVE_LAST_POSITION = "INCENTIVE_LAST_POSITION";

	public ReferralMgr(){
	}

	public static ReferralMgr GetInstance() {
		return AppMgr.GetInstance().GetReferralMgr();
	}

	public override void Start() {
		// Restores the persisted state: the redeemed flag is true only when the stored int is
		// exactly 1, and a missing inviter id reads as empty.
		m_invitationRedeemed = PlayerPrefs.GetInt(PLAYERPREF_KEY_INVITATION_REDEEMED, 0) == 1;
		m_invitationUserId = PlayerPrefs.GetString(PLAYERPREF_KEY_INVITED_BY_USERID, string.Empty);
		
		// Subscribing here lets an attribution update fill in the inviter id later in the session.
		AdjustMgr.GetInstance().OnAttributionChange += OnAttributionChange;
	}

	public void ParseReferral(JSON js){
		// Replaces the list rather than appending to it, so a second call drops the buttons from
		// the first.
		buttonsEnabled = new List<string>();
		buttonsEnabled.AddRange(js.ToArray<string>("buttons"));

		urls = js.ToJSON ("urls").fields;

		texts = js.ToJSON ("texts").fields;

		timesToShow = js.ToInt ("timesToShow");
		// A missing or non-positive count falls back to 5, which also keeps the modulo in
		// ShouldShow from dividing by zero.
		if (timesToShow < 1)
			timesToShow = 5;

		defaultCampaign = js.ToString ("campaignId");
		if (string.IsNullOrEmpty (defaultCampaign))
			defaultCampaign = "1";
	}

	public void ParsePromotions(JSON[] js) {
		// Rebuilding the dictionary and clearing the referral cache together keeps
		// GetReferralPromotions from returning promotions from an earlier parse.
		m_promotions = new Dictionary<string, List<PromotionDef>>();
		m_currentReferralPromotions = null;
		for (int i = 0; i < js.Length; ++i) {
			PromotionDef refer = new PromotionDef(js[i]);
			// Promotions that share a campaign value end up in one list, in input order.
			if (!m_promotions.ContainsKey(refer.campaign)) {
				m_promotions.Add(refer.campaign, new List<PromotionDef>());
			}
			m_promotions[refer.campaign].Add(refer);
		}
	}

	public string GetCampaignId(){
		string ret = defaultCampaign;

		User u = RalrezoManager.GetInstance().user;
		// The user's campaign wins only when they already hold at least one reward and that
		// campaign is non-empty; otherwise the default from ParseReferral applies.
		if (u.Rewards.Count > 0 && !string.IsNullOrEmpty (u.PromotionCampaign)) {
			ret = u.PromotionCampaign;
		}

		return (ret);
	}

	public List<PromotionDef> GetPromotions() {
		List<PromotionDef> ret;

		string id = GetCampaignId ();
		// An unknown campaign leaves ret null, so callers get an empty list instead; a known
		// campaign returns the stored list itself, not a copy.
		m_promotions.TryGetValue (id, out ret);

		if (ret == null)
			ret = new List<PromotionDef> ();

		return ret;
	}

	public List<PromotionDef> GetPromotionsByCondition(PromotionDef.ConditionType conditionType) {

		List<PromotionDef> promotionList = GetPromotions ();

		// FindAll builds a new list, so filtering never changes the stored campaign list.
		promotionList = promotionList.FindAll (delegate (PromotionDef obj) {
			return obj.conditionType == conditionType;
		});

		return promotionList;
	}

	/// <summary>
	/// Cached until ParsePromotions runs again or the campaign changes.
	/// </summary>
	public List<PromotionDef> GetReferralPromotions() {
		string campaign = GetCampaignId ();
		if (m_currentReferralPromotions == null || m_currentReferralCampaign != campaign) {
			m_currentReferralCampaign = campaign;
			m_currentReferralPromotions = GetPromotionsByCondition(PromotionDef.ConditionType.referral);
		}
		return m_currentReferralPromotions;
	}

	public bool HasData(){
		return GetReferralPromotions ().Count != 0;
	}

	/// <summary>
	/// Returns -1 when no referral promotion has that id.
	/// </summary>
	public int PositionOfPromotion (string id){
		return GetReferralPromotions().FindIndex (delegate(PromotionDef promotion) {
			return promotion.id == id;
		});
	}

	public PromotionDef CurrentPromotionRewarded(){
		PromotionDef rewardedPromotion = null;

		RewardDef reward = CurrentReward ();

		if (reward != null) {
			rewardedPromotion = GetReferralPromotions().Find (delegate (PromotionDef item) {
				return item.id == reward.PromotionId;
			});
		}

		return(rewardedPromotion);

	}

	public RewardDef CurrentReward(){

		User u = RalrezoManager.GetInstance ().user;

		RewardDef ret = null;

		if (u.Rewards.Count > 0) {
			// FindLast picks the latest matching reward by list order. Rewards whose promotion
			// isn't found in the current campaign, or isn't a referral promotion, are skipped.
			ret = u.Rewards.FindLast (delegate (RewardDef reward) {
				PromotionDef promotion = GetPromotionById(reward.PromotionId);
				return promotion!=null ? promotion.conditionType == PromotionDef.ConditionType.referral : false;
			});
		}

		return ret;
	}

	public PromotionDef GetPromotionById(string id){
		// Searches all promotions of the current campaign, not just the referral ones, and returns
		// null when none matches.
		return (GetPromotions().Find(delegate (PromotionDef item) {
			return item.id == id;
		}));
	}

	public int TotalRewards(){
		return (GetReferralPromotions().Count);
	}

	public Duration ParseDuration(string duration){
		// The match ignores case, so "week" yields Duration.Week; a name outside the enum makes
		// Enum.Parse throw.
		return (Duration)Enum.Parse (typeof(Duration), duration, true);
	}

	public PromotionDef PromotionInPosition(int i){
		// An index at or past the end yields null instead of throwing.
		return i < GetReferralPromotions().Count ? GetReferralPromotions() [i] : null;
	}

	public bool ButtonEnabled(string type){
		return (buttonsEnabled.Contains (type));
	}

	public string GetInvitedByUserId() {
		return m_invitationUserId;
	}

	public bool IsUserFromInvitation() {
		return !string.IsNullOrEmpty(m_invitationUserId);
	}

	public string GetText(string key){
		// The stored value is itself a localization key and is passed through
		// Localization.GetText; a missing key gives an empty string.
		if(texts.ContainsKey(key)){
			return Localization.GetText(texts[key].ToString());
		}
		return string.Empty;
	}

	public void RedeemInvitation(){
		m_invitationRedeemed = true;
		PlayerPrefs.SetInt(PLAYERPREF_KEY_INVITATION_REDEEMED, (m_invitationRedeemed ? 1 : 0));
	}

	public bool IsInvitationRedeemed(){
		return m_invitationRedeemed;
	}

	public bool ShouldShow(){
		int times = PlayerPrefs.GetInt (PLAYERPREF_KEY_REFERRAL_TIMES, 0);

		// Example with timesToShow 5: stored counts 0, 1, 2 and 3 return false and advance by one.
		// Count 4 returns true and wraps to (4+1)%5 = 0, so the prompt shows on every fifth call.
		bool show = (times >= timesToShow - 1);

		times = (times + 1) % timesToShow; 
		PlayerPrefs.SetInt(PLAYERPREF_KEY_REFERRAL_TIMES, times);

		return show;
	}
		
	private void OnAttributionChange() {
		// The inviter id is filled only while none is known, so the first one stored is kept.
		if (string.IsNullOrEmpty(m_invitationUserId)) {
			ParseInvitedByUserId();
		}
	}

	private void ParseInvitedByUserId() {
		string creative = PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CREATIVE, string.Empty);
		string clickLabel = PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CLICKLABEL, string.Empty);
		// Only the invitation creative with a non-empty click label is decoded, from Base64 to
		// UTF-8 text to JSON. The id is kept only when the JSON's type field marks an invitation.
		// A label that isn't valid Base64 makes Convert.FromBase64String throw FormatException.
		if (creative == AdjustMgr.ATTRIBUTION_CREATIVE_INVITATION && !string.IsNullOrEmpty(clickLabel)) {
			byte[] data = Convert.FromBase64String(clickLabel);
			string dataStr = Encoding.UTF8.GetString(data);
			JSON obj = new JSON();
			obj.serialized = dataStr;
			string type = obj.ToString(AdjustMgr.ATTRIBUTION_DATA_FIELD_TYPE);
			string userId = obj.ToString(AdjustMgr.ATTRIBUTION_DATA_FIELD_USERID);
			if (type == AdjustMgr.ATTRIBUTION_DATA_TYPE_INVITATION) {
				m_invitationUserId = userId;
				PlayerPrefs.SetString(PLAYERPREF_KEY_INVITED_BY_USERID, userId);
			}
		}
	}

	public string GetUrl(string key){
		// Unlike GetText, a missing key here throws from the dictionary indexer.
		return (urls [key].ToString());
	}

	public bool NeedsAnimation(){
		string playerValue;
		PromotionDef current = CurrentPromotionRewarded ();
		// The saved INCENTIVE_LAST_POSITION value is compared with the rewarded promotion's id.
		// With nothing saved, any rewarded referral promotion needs the animation; with none
		// rewarded, the animation is never needed.
		if (ReadPlayerPref (out playerValue) && current != null) {
			return playerValue != current.id;
		} else {
			return current != null;
		}
	}

	public void SavePlayerPref(string value){
		PlayerPrefs.SetString (INCENTIVE_LAST_POSITION, value);
	}

	public bool ReadPlayerPref(out string value){
		if (PlayerPrefs.HasKey(INCENTIVE_LAST_POSITION)) {
			value = PlayerPrefs.GetString (INCENTIVE_LAST_POSITION);
			return true;
		}
		else {
			value = string.Empty;
			return false;
		}
	}
}
