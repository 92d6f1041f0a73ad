/*
 * Fills one ranking row with the rank, name and a value whose suffix depends on type, and styles
 * the row as highlighted for ranks 1 to 3 or plain otherwise.
 */
using UnityEngine;

public class RankBox : MonoBehaviour {
	
	public UILabel lbRank;
	public UILabel lbName;
	public UILabel lbValue;
    public UISprite spRankIcon;
    public UISprite spRankFlag;
    public UISprite spLine;
    public UIDragScrollView dragView;

    public void SetInfoRank(int rank, string name, int value, int type)
    {
        // A null name becomes empty so the ToString call below cannot throw.
        if (name == null) name = string.Empty;
        lbRank.text = string.Format("{0}", rank);
        lbName.text = name.ToString();
        if (type == 2)
        {
            // raid
            lbValue.text = string.Format("{0}回", value);
        }
        else
        {
            // temple
            lbValue.text = string.Format("{0}階", value);
        }
        // Ranks 1, 2 and 3 show the icon, flag and line; rank 4, rank 0 or a negative rank hides
        // them.
        if (rank < 4 && rank > 0)
        {
            spRankIcon.gameObject.SetActive(true);
            spRankFlag.gameObject.SetActive(true);
            spLine.gameObject.SetActive(true);
            lbRank.color = new Color(1.0f, 0.9490f, 0.0f);
            lbValue.color = Color.white;
        }
        else
        {
            spRankIcon.gameObject.SetActive(false);
            spRankFlag.gameObject.SetActive(false);
            spLine.gameObject.SetActive(false);
            lbRank.color = new Color(0.8078f, 0.8078f, 0.8078f);
            lbValue.color = new Color(0.8313f, 0.7019f, 0.6470f);
        }
    }
	
}
