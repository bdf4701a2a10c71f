/*
 * Picks the code for a new tile. If the player's Status has HeartPieceUp above zero, half the
 * picks are forced to 3; otherwise the code is uniform over the sprite indices.
 */
using UnityEngine;

public class PieceSelect : MonoBehaviour
{
    Puzzle scrPzl;
    Status scrMyStat;
	
    void Awake()
    {
        scrPzl = GetComponent<Puzzle>();
        scrMyStat = transform.root.FindChild("Game/Battle/Status").GetComponent<Status>();
    }
    /// <summary>
    /// Selects the piece numbers.
    /// </summary>
    /// <returns>The piece.</returns>
    public int SelectPiece()
    {
        if (scrMyStat.HeartPieceUp > 0 && Random.Range(0, 100) < 50)
        {
            return 3;
        }
        else
        {
            // The integer Random.Range excludes its maximum, so this gives 0 to Length - 1.
            return Random.Range(0, scrPzl.PieceSprite.Length);
        }
			
		
    }
}
