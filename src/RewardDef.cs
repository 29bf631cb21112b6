/*
 * Holds a reward read from JSON: its id, its promotion id and an expiration timestamp, exposed
 * through read-only properties.
 */
using System;

public class RewardDef {

    private const string JSON_FIELD_ID = "id";
    private const string JSON_FIELD_PROMOTION_ID = "promotion_id";
    private const string JSON_FIELD_EXPIRATION_AT = "expiration_at";
    private string m_id;
    private string m_promotionId;
    private DateTime m_expirationAt;

    public RewardDef(JSON json)
    {
        m_id = json.ToString(JSON_FIELD_ID);
        m_promotionId = json.ToString(JSON_FIELD_PROMOTION_ID);
        // DateTime.Parse uses the current culture and throws on a null or unparsable value, which
        // escapes the constructor.
        m_expirationAt = DateTime.Parse(json.ToString(JSON_FIELD_EXPIRATION_AT));
    }

    public string Id
    {
        get { return m_id; }
    }

    public string PromotionId
    {
        get { return m_promotionId; }
    }

    public DateTime ExpirationAt
    {
        get { return m_expirationAt; }
    }

}
