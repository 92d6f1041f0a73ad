/*
 * Loads every Sprite under the Resources "Monster" folder at Start into a name-keyed table and
 * serves them by name through a static instance, which Awake sets, so lookups before Start finds
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class MonsterMgr : MonoBehaviour {

    static MonsterMgr _instance = null;
    Sprite[] monsterSprite;
    Hashtable spriteTable = new Hashtable();

    public static MonsterMgr Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

	// Use this for initialization
	void Start () {
        Object[] spr = Resources.LoadAll("Monster", typeof(Sprite));
        monsterSprite = new Sprite[spr.Length];
        for(int i = 0; i < spr.Length; i++)
        {
            monsterSprite[i] = spr[i] as Sprite;
            // Add throws if two sprites share a name.
            spriteTable.Add(monsterSprite[i].name, monsterSprite[i]);
        }

	}

    public Sprite GetSprite(string name)
    {
        // An unknown name gives null.
        return spriteTable[name] as Sprite;
    }
}
