/*
 * Holds a promotion definition read from one JSON object. The offer_value field becomes amount,
 * offer_type becomes duration, and condition_type is parsed by enum name into ConditionType.
 */
using System;

public class PromotionDef
{
    public enum ConditionType
    {
        referral = 0,
        rate = 1
    };

    private const string JSON_FIELD_ID = "id";
    private const string JSON_FIELD_CAMPAIGN = "campaign";
    private const string JSON_FIELD_CONDITION_TYPE = "condition_type";
    private const string JSON_FIELD_CONDITION_VALUE = "condition_value";
    private const string JSON_FIELD_OFFER_TYPE = "offer_type";
    private const string JSON_FIELD_OFFER_VALUE = "offer_value";
    public string id;
    public string campaign;
    public int amount;
    public string duration;
    public ConditionType conditionType;
    public int conditionValue;

    public PromotionDef(JSON json)
    {
        id = json.ToString(JSON_FIELD_ID);
        campaign = json.ToString(JSON_FIELD_CAMPAIGN);
        amount = json.ToInt(JSON_FIELD_OFFER_VALUE);
        duration = json.ToString(JSON_FIELD_OFFER_TYPE);
        string str = json.ToString(JSON_FIELD_CONDITION_TYPE);
        // A null value, or a string that is neither a ConditionType name nor a number, makes
        // Enum.Parse throw. The catch then falls back to referral and logs a warning with the
        // promotion id.
        try
        {
            conditionType = (ConditionType)Enum.Parse(typeof(ConditionType), str);
        }
        catch (Exception)
        {
            conditionType = ConditionType.referral;
            DebugSystem.LogWarning(string.Format("Condition Type parse error for promotion {0}", id));
        }
        conditionValue = json.ToInt(JSON_FIELD_CONDITION_VALUE);
    }
}
