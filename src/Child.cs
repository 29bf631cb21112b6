/*
 * Holds a child profile: id, name, gender, age, level, recommendations, and a topic-to-level
 * knowledge map. ParseJsonChild builds one from JSON and sends each knowledge entry through
 * SetCategoryLevel. getAnonymousChild builds a placeholder with a random gender. SetCategoryLevel
 * and levelUp keep stored levels within 1–6. RegisterNewTopic stores its level as given, and
 * levelDown inserts 0 for an unknown topic.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Child structure.
/// </summary>
public class Child
{
    public enum GenderApi
    {
        unknown = 0, male = 1, female = 2
    };

	private int m_id;
	private string m_name;
    /// <summary>
    /// Defaults to male, though both factory methods set it explicitly.
    /// </summary>
    private GenderApi m_gender= GenderApi.male;
    private int m_age;
    private int m_level;
    /// <summary>
    /// Maps a topic key to its level. getTopics returns this same dictionary, so callers who change
    /// it change the child directly.
    /// </summary>
    private Dictionary<string, int> m_knowledge;
    private List<string> m_recommendations;

    /// <summary>
    /// Initializes a new instance of the <see cref="Child"/> class.
    /// </summary>
    public Child()
	{
		m_knowledge = new Dictionary<string, int> ();
		name = "Your Child";
        m_recommendations = new List<string>();
	}

    public int id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public string name
    {
        get { return m_name; }
        set{ m_name = value; }
    }

    public GenderApi gender
    {
        get { return m_gender; }
        set { m_gender = value; }
    }

    public int age
    {
        get { return m_age;  }
        set { m_age = value;  }
    }

    public int level
    {
        get { return m_level; }
        set { m_level = value; }
    }

    public List<string> recommendations
    {
        get { return m_recommendations; }
    }

	public static Child getAnonymousChild() {
		Child anonymous = new Child ();
        GenderApi gender;
		// Random.value lies in [0,1], so roughly half of anonymous children come out male.
		if (UnityEngine.Random.value >= 0.5f) {
            gender = GenderApi.male;
		} else {
			gender = GenderApi.female;
		}
		anonymous.age = 100;
		anonymous.gender = gender;
		anonymous.name = "Your Child";
        anonymous.level = 3;
		return anonymous;
	}

    public void SetCategoryLevel(string topic, int level)
    {
        // Clamps the level to 1–6: for example, 0 becomes 1, 9 becomes 6 and 4 stays 4. The topic
        // is then inserted or overwritten.
        if (level < 1)
        {
            level = 1;
        }

        if (level > 6)
        {
            level = 6;
        }

        if (m_knowledge.ContainsKey(topic))
        {
            m_knowledge[topic] = level;
        }
        else
        {
            m_knowledge.Add(topic, level);
        }
    }

    /// <summary>
    /// Returns false and keeps the existing level when the topic is already known. The level is
    /// stored without clamping.
    /// </summary>
    public bool RegisterNewTopic(string topic, int level = 1)
    {
        if (m_knowledge.ContainsKey(topic))
        {
            return false;
        }

        m_knowledge.Add(topic, level);

        return true;
    }

    public int GetLevelForTopic(string topic)
    {
        if (m_knowledge.ContainsKey(topic))
        {
            return (m_knowledge[topic]);
        }

        // -1 marks an unknown topic, which the clamping setters never store.
        return -1;
    }

    public Dictionary<string, int> getTopics()
    {
        return m_knowledge;
    }

	/// <summary>
	/// Unlike GetLevelForTopic, a missing key throws KeyNotFoundException here.
	/// </summary>
	public int getValue(string key) {
		return m_knowledge [key];
	}

	public void levelUp(string topic) {
		if (m_knowledge.ContainsKey (topic)) {
			// A topic at level 6 goes to 7 and is clamped back to 6. An unknown topic starts at 1.
			m_knowledge [topic] += 1;
			if (m_knowledge[topic] > 6) {
				m_knowledge [topic] = 6;
			}
		} else {
			m_knowledge.Add (topic, 1);
		}
	}

	public void levelDown(string topic) {
		if (m_knowledge.ContainsKey (topic)) {
			m_knowledge [topic] -= 1;
			if (m_knowledge[topic] < 1) {
				m_knowledge [topic] = 1;
			}
		} else {
			// An unknown topic is added at 0, below the floor of 1 that applies to known topics.
			m_knowledge.Add (topic, 0);
		}
	}


    public static Child ParseJsonChild(JSON child)
    {
        Child c = new Child();

        c.id = child.ToInt("id");
        // Enum.Parse is case-sensitive and also accepts numeric strings: "female" and "2" both
        // give female. Any other text throws out of ParseJsonChild.
        c.gender = (Child.GenderApi)Enum.Parse(typeof(GenderApi), child.ToString("gender"));
        c.name = child.ToString("name");
        c.age = child.ToInt("age");

        // Each entry goes through SetCategoryLevel, so levels read from JSON are clamped to 1–6.
        KnowledgeJSON[] knowledge = KnowledgeJSON.Array(child.ToArray<JSON>("knowledge"));
        for (int i = 0; i < knowledge.Length; i++)
        {
            c.SetCategoryLevel(knowledge[i]._topic, knowledge[i]._level);
        }

        // Replaces the constructor's empty list with a new list holding the JSON array's strings.
        c.m_recommendations = new List<string>(child.ToArray<string>("activity_recommendations"));

        return c;
    }

}
