/*
 * Painting entry whose progress is the number of its Pieces whose TreasureItem is Purchased. It
 * counts as finished once that number reaches Pieces.Length, so an empty Pieces array counts as
 * finished. FormatPainting, reached through SetFormat, shows either the finished painting and
 * checks the painting achievement by this object's name, or a progress view with one copied icon
 * per owned piece and a current/total count. ToggleDisplay switches the isAlice view over the same
 * state.
 */
using UnityEngine;

public class PaintingItem : Item
{
	public GameObject[] Pieces;
	public int GetWorldNum;
	public int GetMissionNum;

	private Map scrMap;
	private bool isAlice;

	protected override void FormatPainting()
	{
		if( isFinished() ){
			DisplayFinishedWork();
			transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().CheckAchievePainting( name );
		}
		else{
			DisplayProgress();
		}
	}

	public void ToggleDisplay( bool toggle )
	{
		isAlice = toggle;
		if( isFinished() ){
			DisplayFinishedWork();
		}	
		else{
			DisplayProgressPieces();
		}
	}

	private void DisplayProgressPieces()
	{
		if( isAlice ){
			transform.FindChild("Pieces").gameObject.SetActive( false );
		}
		else{
			transform.FindChild("Pieces").gameObject.SetActive( true );
		}
	}

	private void DisplayFinishedWork()
	{
		transform.FindChild("Name").gameObject.SetActive( true );
		transform.FindChild("Progress").gameObject.SetActive( false );
		transform.FindChild("Pieces").gameObject.SetActive( false );
		
		if( isAlice ){
			transform.FindChild("Icon/Wanted").gameObject.SetActive( true );
		}
		else{
			transform.FindChild("Icon/Wanted").gameObject.SetActive( false );
		}
	}
	
	private void DisplayProgress()
	{
		transform.FindChild("Icon/Wanted").gameObject.SetActive( true );
		transform.FindChild("Name").gameObject.SetActive( false );
		transform.FindChild("Progress").gameObject.SetActive( true );
		transform.FindChild("Pieces").gameObject.SetActive( true );

		for( int i=0; i<Pieces.Length; i++ ){
			if( Pieces[i].GetComponent<TreasureItem>().Purchased ){
				// Copies are named after their piece, so each owned piece gets exactly one copy
				// and pieces no longer owned have theirs removed.
				if( !transform.FindChild("Pieces/"+Pieces[i].name) ){
					GameObject Piece = (GameObject)Instantiate( Pieces[i].transform.FindChild("Icon/Piece").gameObject );
					Piece.SetActive( true );
					Piece.name = Pieces[i].name;
					// Setting parent keeps the world position, so the template's local position is
					// saved and reapplied under Pieces.
					Vector3 Pos = Piece.transform.localPosition;//do not change local scale
					Piece.transform.parent = transform.FindChild("Pieces");
					Piece.transform.localPosition = Pos;
				}
			}
			else{
				if( transform.FindChild("Pieces/"+Pieces[i].name) ){
					Destroy( transform.FindChild("Pieces/"+Pieces[i].name).gameObject );
				}
			}
		}
		
		transform.FindChild("Progress/Current").GetComponent<DrawNumber>().DrawNumSprite( GetCollectedPieceNum() );
		transform.FindChild("Progress/Total").GetComponent<DrawNumber>().DrawNumSprite( Pieces.Length );
	}

	public override bool CanDisplayItem( REPLACE_TYPE repType )
	{
		if( !scrMap ){
			scrMap = transform.root.FindChild("Game/Map").GetComponent<Map>();
		}
		
		switch( repType ){
		case REPLACE_TYPE.PAINTING:
			// The painting shows once any piece is owned, or when GetWorldNum is non-zero and has
			// been reached. With GetWorldNum 2 and GetMissionNum 3, a player in world 2 needs 3
			// cleared missions and a player in world 3 needs none.
			if( GetCollectedPieceNum() > 0 ){
				return true;
			}
			if( GetWorldNum != 0 ){
				if( main.UnlockedWorld > GetWorldNum ){
					return true;
				}
				else if( main.UnlockedWorld == GetWorldNum && scrMap.ClearMissionNum() >= GetMissionNum ){
					return true;
				}
			}
			break;
		default:
			return false;
		}
		
		return false;
	}

	public bool isCollecting()
	{
		// For example, owning 2 of 4 pieces gives true, while owning 0 or 4 gives false.
		if( GetCollectedPieceNum() > 0 && !isFinished() ){
			return true;
		}
		return false;
	}
	
	public bool isFinished()
	{
		if( GetCollectedPieceNum() >= Pieces.Length ){
			return true;
		}
		return false;
	}

	private int GetCollectedPieceNum()
	{
		int CollectedPieceNum = 0;
		
		for( int i=0; i<Pieces.Length; i++ ){
			if( Pieces[i].GetComponent<TreasureItem>().Purchased ){
				CollectedPieceNum++;
			}
		}

		return CollectedPieceNum;
	}
}
