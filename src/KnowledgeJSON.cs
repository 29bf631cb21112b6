/// <summary>
/// One entry of a child's "knowledge" list as the server sends it: {"topic": name, "level": n}.
/// </summary>
public class KnowledgeJSON
{
	public string _topic;
	public int _level;

	public KnowledgeJSON(JSON js)
	{
		_topic = js.ToString("topic");
		_level = js.ToInt("level");
	}

	/// <summary>
	/// One entry per item, in the same order.
	/// </summary>
	public static KnowledgeJSON[] Array(JSON[] items)
	{
		KnowledgeJSON[] knowledge = new KnowledgeJSON[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			knowledge[i] = new KnowledgeJSON(items[i]);
		}
		return knowledge;
	}
}
