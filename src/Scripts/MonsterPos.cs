/*
 * Places the monsters in GameMgr.Instance.monster at fixed local positions chosen by how many are
 * on the field, with one set of layouts for normal waves and another for boss waves. Slots 0 to
 * mobCnt minus one are moved and later slots are left where they were. The monster array must hold
 * at least mobCnt entries or the indexing throws. A count outside the handled range matches no
 * branch and moves nothing.
 */
using UnityEngine;

public class MonsterPos : MonoBehaviour
{
    /// <summary>
    /// Handles counts 1 to 10. In every layout except the five-monster one, each later slot gets an
    /// equal or lower y, so slots run from the top of the group down.
    /// </summary>
    public void SetMonsterPos( int mobCnt )
    {
        if( mobCnt.Equals( 1 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 180 , 210 );
        }
        else if( mobCnt.Equals( 2 ) )
        {
            // Two monsters sit on a diagonal, slot 0 up and left of slot 1 (x 150 against 220, y
            // 250 against 170).
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 150 , 250 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 220 , 170 );
        }
        else if( mobCnt.Equals( 3 ) )
        {
            // Three monsters: slot 1 is the leftmost at x 140, with slot 0 above it and slot 2
            // below it, both further right.
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 190 , 280 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 140 , 210 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 230 , 150 );
        }
        else if( mobCnt.Equals( 4 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 180 , 290 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 110 , 230 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 270 , 200 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 200 , 140 );
        }
        else if( mobCnt.Equals( 5 ) )
        {
            // Unlike the other layouts, these y values are not in descending order: slot 2 at y
            // 297 sits above slot 0 at 280.
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 127 , 280 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 129 , 194 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 275 , 297 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 227 , 238 );
            GameMgr.Instance.monster[4].transform.localPosition = new Vector2( 266 , 175 );
        }
        else if( mobCnt.Equals( 6 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 167 , 297 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 105 , 251 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 257 , 235 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 172 , 199 );
            GameMgr.Instance.monster[4].transform.localPosition = new Vector2( 271 , 157 );
            GameMgr.Instance.monster[5].transform.localPosition = new Vector2( 127 , 143 );
        }
        else if( mobCnt.Equals( 7 ) )
        {
            // The seven-monster layout is the six-monster one with an extra point at (297, 294)
            // inserted as slot 1, which moves each of the other six points one slot later.
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 167 , 297 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 297 , 294 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 105 , 251 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 257 , 235 );
            GameMgr.Instance.monster[4].transform.localPosition = new Vector2( 172 , 199 );
            GameMgr.Instance.monster[5].transform.localPosition = new Vector2( 271 , 157 );
            GameMgr.Instance.monster[6].transform.localPosition = new Vector2( 127 , 143 );
        }
        else if( mobCnt.Equals( 8 ) )
        {
            // From eight monsters on, slots 0 to 5 use the same six points; the eight-, nine- and
            // ten-monster layouts differ only in the slots after those.
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 97 , 307 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 256 , 295 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 185 , 268 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 331 , 250 );
            GameMgr.Instance.monster[4].transform.localPosition = new Vector2( 128 , 219 );
            GameMgr.Instance.monster[5].transform.localPosition = new Vector2( 260 , 207 );
            GameMgr.Instance.monster[6].transform.localPosition = new Vector2( 124 , 145 );
            GameMgr.Instance.monster[7].transform.localPosition = new Vector2( 234 , 139 );
        }
        else if( mobCnt.Equals( 9 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 97 , 307 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 256 , 295 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 185 , 268 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 331 , 250 );
            GameMgr.Instance.monster[4].transform.localPosition = new Vector2( 128 , 219 );
            GameMgr.Instance.monster[5].transform.localPosition = new Vector2( 260 , 207 );
            // Nine monsters add a point at (327, 165) and move the last two points to (149, 147)
            // and (247, 135), lower than the eight-monster pair at (124, 145) and (234, 139).
            GameMgr.Instance.monster[6].transform.localPosition = new Vector2( 327 , 165 );
            GameMgr.Instance.monster[7].transform.localPosition = new Vector2( 149 , 147 );
            GameMgr.Instance.monster[8].transform.localPosition = new Vector2( 247 , 135 );
        }
        else if( mobCnt.Equals( 10 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 97 , 307 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 256 , 295 );

            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 185 , 268 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 331 , 250 );
            GameMgr.Instance.monster[4].transform.localPosition = new Vector2( 128 , 219 );

            GameMgr.Instance.monster[5].transform.localPosition = new Vector2( 260 , 207 );
            // Slots 6 and 7 both get (327, 165); slots 8 and 9 take the last two points of the
            // nine-monster layout.
            GameMgr.Instance.monster[6].transform.localPosition = new Vector2( 327 , 165 );
            GameMgr.Instance.monster[7].transform.localPosition = new Vector2( 327 , 165 );

            GameMgr.Instance.monster[8].transform.localPosition = new Vector2( 149 , 147 );
            GameMgr.Instance.monster[9].transform.localPosition = new Vector2( 247 , 135 );
        }
    }

    /// <summary>
    /// Boss layouts for counts 1 to 6. With two or more monsters, slot 0 always goes to (260, 210)
    /// and every other slot gets a smaller x, placing them to its left with y falling from slot 1
    /// onward; a lone monster uses (175, 173) instead.
    /// </summary>
    public void BossMonsterPos( int mobCnt )
    {
        if( mobCnt.Equals( 1 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 175 , 173 );
        }
        else if( mobCnt.Equals( 2 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 260 , 210 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 114 , 239 );
        }
        else if( mobCnt.Equals( 3 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 260 , 210 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 106 , 272 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 101 , 198 );
        }
        else if( mobCnt.Equals( 4 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 260 , 210 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 111 , 297 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 85 , 242 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 126 , 175 );
        }
        else if( mobCnt.Equals( 5 ) )
        {
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 260 , 210 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 136 , 287 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 118 , 246 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 123 , 190 );
            GameMgr.Instance.monster[4].transform.localPosition = new Vector2( 154 , 147 );
        }
        else if( mobCnt.Equals( 6 ) )
        {
            // With six monsters the other five alternate between x near 100 and x near 160 to 175,
            // giving a staggered two-column group. No branch covers seven or more, so extra
            // monsters keep their previous positions.
            GameMgr.Instance.monster[0].transform.localPosition = new Vector2( 260 , 210 );
            GameMgr.Instance.monster[1].transform.localPosition = new Vector2( 164 , 315 );
            GameMgr.Instance.monster[2].transform.localPosition = new Vector2( 99 , 290 );
            GameMgr.Instance.monster[3].transform.localPosition = new Vector2( 175 , 237 );
            GameMgr.Instance.monster[4].transform.localPosition = new Vector2( 101 , 215 );
            GameMgr.Instance.monster[5].transform.localPosition = new Vector2( 159 , 165 );
        }
    }
}
