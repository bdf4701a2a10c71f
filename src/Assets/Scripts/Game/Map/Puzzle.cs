/*
 * Runs a match puzzle on a 6-wide, 5-tall board held in PieceList as piece codes at index y*6+x,
 * with row 0 at the bottom. After two swapped pieces both report through FinishPieceMove,
 * WaitForCheckConnection locks input and scans for orthogonally connected groups of three or more.
 * Each group it finds is animated away, and the emptied cells are refilled by dropping pieces,
 * until no group remains. It then tallies combos and pieces, runs player, enemy and queued skill
 * attacks, and unlocks input or resumes the tutorial. Piece objects are located by physics queries
 * at grid positions, so scene layout and PieceList must stay in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Puzzle : MonoBehaviour {
	public UnityEngine.Sprite[]		PieceSprite		= new UnityEngine.Sprite[6];			//ピースの画像
	public UnityEngine.Sprite[]		PieceSpecial	= new UnityEngine.Sprite[1];		//ピースの画像

	[HideInInspector]
	public int[]		ComboPiece		= new int[7];		//コンボで消えたピースのカウント
	[HideInInspector]
	public int[]		PieceList		= new int[30];		//ピースの番号リスト
	[HideInInspector]
	public bool			lockPieceMove;
	[HideInInspector]
	public int			TotalDisappearFinished;
	[HideInInspector]
	public int			Combo;		//コンボ数
	[HideInInspector]
	public bool			SkipEnemySkill;		//敵スキルスキップ中
	[HideInInspector]
	public int			CalorieTotalCombo;
	[HideInInspector]
	public int			CalorieTotalPiece;
	[HideInInspector]
	public int			CalorieTotalSkill;
	[HideInInspector]
	public int			CalorieCombo;
	[HideInInspector]
	public int			CaloriePiece;
	[HideInInspector]
	public int			CalorieSkill;

	[HideInInspector]
	public string		lockPieceName;		//チュートリアルで強制的に戻したときのピース名
	[HideInInspector]
	public bool			isTutorialPieceLocked;		//チュートリアルで正解の場合以外を無効にするか
	[HideInInspector]
	public bool			isPieceMoved;     //ピースを入れ替えたか（チュートリアルで使用）

	private Transform		PieceParent;		//ピースの親（アニメ用）
	/// <summary>
	/// Holds the first of the two swapped pieces to report, so the check starts only when the
	/// second, different piece arrives.
	/// </summary>
	private GameObject		ChangeFinishedPiece;		//交換が終了したPiece,Finishメソッド内でnullにすると一定確率で正常動作しない
	private int				TotalDisappearPiece;		//消えたピースの個数（アニメ終了を確認するため）
	private PieceSelect		scrSelectPiece;
	/// <summary>
	/// Cycles 0, 1, 2 across cleared code-2 pieces and is reset at the start of each turn.
	/// </summary>
	private int				FlyToSkillNum;		//消えるピースがスキルへ飛んでいく方向のパターンを制御
	private Battle			scrBtl;
	private MyChar			scrMyChar;
	private fade			Fade;
	private ComboCounter	Counter;
	private bool			isInitProcess;//初期化中か（コンボ文字を表示しないため）
	private main			scrMain;
	private Achieve			scrAchi;
	
	/// <summary>
	/// Visited flags for the group search, cleared at the start of each CheckConnection pass.
	/// </summary>
	private bool[]		PieceCheck = new bool[30];		//確認済みフラグ
	
	void Awake() {
		PieceParent		= transform.FindChild("Pieces");
		scrSelectPiece	= GetComponent<PieceSelect>();
		scrBtl			= transform.parent.FindChild("Battle").GetComponent<Battle>();
		scrMyChar		= transform.parent.FindChild("Battle/MyChar").GetComponent<MyChar>();
		Counter			= transform.root.FindChild("UICameraPos/UI/Game/Combo").GetComponent<ComboCounter>();
		scrMain			= transform.root.GetComponent<main>();
		scrAchi			= transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>();
	}
	
	//------------------------------------------------------------------
	//連結チェック
	//------------------------------------------------------------------
	public void AllowPieceMove() {
		//ピースの移動を許可
		if(scrBtl.AliveEnemyNum() > 0 && scrMyChar.isAlive()) {
			lockPieceMove	= false;
			transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>().StartFade(new Color(0,0,0,0), 0.2f, FADE_TYPE.PUZZLE_FG);	//画面をデフォルトに
		}
	}
	
	/// <summary>
	/// The first call stores g. A later call with a different object clears the slot and starts the
	/// turn, but only if isPieceMoved is set. A repeated call with the same object does nothing.
	/// </summary>
	public void FinishPieceMove(GameObject g) {
		//交換したピースからの呼び出しで、ピースの移動終了後に連結チェック
		if(ChangeFinishedPiece == null) {
			ChangeFinishedPiece = g;
		}
		else if(ChangeFinishedPiece != g) {
			ChangeFinishedPiece	= null;
			if(isPieceMoved) {
				StartCoroutine(WaitForCheckConnection());
				isPieceMoved	= false;
			}
		}
	}
	
	//------------------------------------------------------------------
	//連結チェックとピースの消去処理
	//------------------------------------------------------------------
	IEnumerator WaitForCheckConnection () {
		//処理中は入力関係の操作を無効にする
		lockPieceMove	= true;
		
		if(!scrMain.isTutorialDone) {
			transform.root.FindChild( "Game" ).GetComponent<Tutorial>().CheckPiece();
			if( isTutorialPieceLocked ) {
				isTutorialPieceLocked	= false;
			}
		}
		
		//コンボ数とコンボで消えたピースの数を確認
		Combo			= 0;
		// Combo and ComboPiece accumulate over every cascade pass of this turn, so they are
		// cleared only here.
		for(int i = 0; i < ComboPiece.Length ; i++) {
			ComboPiece[i] = 0;
		}
		
		//消えるピースがスキルへ飛んでいく方向のパターンの制御
		FlyToSkillNum = 0;
		
		//消えるピースがなくなるまでループ
		while(CheckConnection()) {
			//アニメを待つ
			while(TotalDisappearFinished < TotalDisappearPiece) {
				// Each outer pass clears every group found in one scan. This waits frame by frame
				// until all those pieces have reported finishing, before the refill runs.
				yield return null;
			}
			
			//アニメが終わったら実際にピースを消去
			yield return StartCoroutine(PieceFallMode());
		}
		
		Debug.Log("Combo*" + Combo.ToString() + "(" + ComboPiece[0] +"," + ComboPiece[1] + "," + ComboPiece[2] + "," +
		          ComboPiece[3] + "," + ComboPiece[4] + "," + ComboPiece[5] + ") special:" + ComboPiece[6]);

		//コンボ数が最大値より大きい場合は、最大コンボ数を更新
		if(Combo > scrMain.MaxCombo) {
			scrMain.MaxCombo		= Combo;
		}
		
		Counter.StartRating(Combo);
		CalorieCombo		+= Combo;
		scrAchi.CheckAchieveMaxCombo();
		scrAchi.CheckAchieveTotalCoin();
		
		//消したピースの数を見て評価
		int pNum	= 0;
		// The sum includes slot 6, so bomb pieces count toward the total pieces.
		for(int i = 0; i < ComboPiece.Length ; i++) {
			pNum	+= ComboPiece[i];	
		}
		scrMain.TotalPieces		+= pNum;
		scrAchi.CheckAchieveTotalPieces();
		CaloriePiece			+= pNum;
		
		//ダメージ計算、ダメージを与える・受ける
		yield return StartCoroutine(scrMyChar.Attack());
		if(!SkipEnemySkill) {
			yield return StartCoroutine(scrBtl.Attack());
		}

		// Skills keep firing while the head of SkillQueue is not -1, skills are not skipped and an
		// enemy is alive. The turn-end status step runs only if the game is not over.
		if(!main.isGameOver && scrBtl.AliveEnemyNum() > 0) {
			while(true)
			{
				//使用可能スキルがあったら攻撃
				if (scrMyChar.SkillQueue [0] != -1 &&
				    !scrMyChar.SkipMyCharSkill &&
				    scrBtl.AliveEnemyNum () > 0)
				{
					yield return StartCoroutine (scrMyChar.AttackLoop (ITEM_TYPE.SKILL));
				}
				else
				{
					break;
				}
			}

			scrBtl.StatusAfterTurnEnd();
		}
		
		//連結チェックと攻撃処理の終了
		EndCheckConnectionAndAttackProcess();

	}
	
	/// <summary>
	/// Public so the turn can also be closed from outside this coroutine. Outside the tutorial,
	/// input is unlocked only while both sides are alive.
	/// </summary>
	public void EndCheckConnectionAndAttackProcess() {
		
		if(scrMain.isTutorialDone) {
			AllowPieceMove();
		}
		else {
			transform.root.FindChild("Game").GetComponent<Tutorial>().ContinueTutorial();
		}
		
		Debug.Log("Turn END.");
	}
	
	private bool CheckConnection() {
		return CheckConnection(false);
	}
	
	/// <summary>
	/// Scans cells in row order and counts each unvisited cell's connected same-code group. For
	/// example, three code-2 pieces at (0,0), (1,0) and (2,0) give cnt 1+2=3, so Combo goes up and
	/// ComboPiece[2] gains 3. The group is then set to -1. In fast mode this happens in data only,
	/// without animation.
	/// </summary>
	private bool CheckConnection(bool isFast) {
		bool	ret		= false;
		
		//確認済みフラグを初期化
		for(int y = 0; y < 5; y++) {
			for(int x = 0; x < 6; x++) {
				PieceCheck[y * 6 + x]	= false;
			}
		}
		
		TotalDisappearPiece		= 0;
		TotalDisappearFinished	= 0;
		
		int cnt	= 0;
		int code = 0;
		for(int y = 0; y < 5; y++) {
			for(int x = 0; x < 6; x++) {
				int idx		= y * 6 + x;
				if(!PieceCheck[idx]) {
					code	= PieceList[idx];
					cnt		= 1;
					
					cnt		+= CheckSamePieceAround(x, y, code);
					
					if(cnt >= 3) {
						ret	= true;
						
						//コンボ数を加算
						Combo++;
						
						//コンボ数が２個以上の時は、コンボ文字を表示（初期化中はしない）
						if( Combo >= 2 && !isInitProcess ) {
							Counter.DrawNum( Combo );
						}
						
						//コンボで消したピースの数をカウント（爆弾はスペシャル扱い）
						if(code == 6 || code == 7) {
							ComboPiece[6]	+= cnt;
						}
						else {
							ComboPiece[code]	+= cnt;
						}
						TotalDisappearPiece		+= cnt;
						
						if(!isFast) {
							DisappearPiece(x, y, code);
						}
						else {
							DisappearPiece(x, y, code, true);
						}
					}
				}	
			}
		}
		
		return ret;
	}
	
	//ピースを取得（座標指定）
	public GameObject GetPiece(int x, int y) {
		// Maps grid to world: x=0 gives -0.5 and x=5 gives 0.5, in steps of 0.2. Only y is offset
		// by the parent's position.
		return GetPiece(new Vector2(x * 0.2f - 0.5f, y * 0.2f - 0.5f + PieceParent.position.y));
	}
	
	//ピースを取得（二次元ベクトル）
	public GameObject GetPiece(Vector2 pos) {
		// A point overlap is needed first, then a 1-unit downward ray on the Puzzle layer picks
		// the piece object. The result is null if either finds nothing.
		Collider2D col = Physics2D.OverlapPoint(pos); 
		if(col) {
			LayerMask Mask	= 1 << LayerMask.NameToLayer("Puzzle");
			RaycastHit2D hit = Physics2D.Raycast(pos, -Vector2.up, 1.0f, Mask);
			if(hit) {
				return hit.collider.gameObject;
			}
		}
		
		return null;
	}
	
	//指定した親を参照してピースの座標を算出（ベクトル = 座標,親）
	public Vector2 GetPiecePosition(int x, int y, Transform p) {
		Vector2	ret;
		
		ret.x	= x * 0.2f - 0.5f + p.position.x;
		ret.y	= y * 0.2f - 0.5f + p.position.y;
		
		return ret;
	}
	
	/// <summary>
	/// While the tutorial has pieces locked, the colliders are left as they are.
	/// </summary>
	public void SetAllPieceCollider(bool b) {
		
		if( isTutorialPieceLocked ) {
			return;
		}
		
		foreach (Transform child in this.PieceParent) {
			child.GetComponent<BoxCollider2D>().enabled	= b;
		}
	}
	
	private void DisappearPiece(int x, int y, int code) {
		DisappearPiece(x, y, code, false);
	}
	
	/// <summary>
	/// Flood-fills the group from (x,y), setting each cell to -1 before recursing so no cell is
	/// visited twice. Because ComboPiece already includes this group, each piece's FlyingData
	/// carries the running count. The object g is used only when isFast is false.
	/// </summary>
	private void DisappearPiece(int x, int y, int code, bool isFast) {
		//消えるピースのアニメ
		GameObject	g		= GetPiece(x, y);
		if(!isFast) {
			if(code == 2) {
				g.GetComponent<Piece>().Disappear(new FlyingData(Vector3.zero, Combo, ComboPiece[code], FlyToSkillNum, 0));
				FlyToSkillNum++;
				if(FlyToSkillNum >= 3) {
					FlyToSkillNum	= 0;
				}
			}
			else if(code == 6 || code == 7) {
				//爆弾はスペシャルとして扱う
				g.GetComponent<Piece>().Disappear(new FlyingData(Vector3.zero, Combo, ComboPiece[6], 0, 0));
			}
			else {
				g.GetComponent<Piece>().Disappear(new FlyingData(Vector3.zero, Combo, ComboPiece[code], 0, 0));
			}
		}
		
		//ピース情報を更新
		PieceList[y * 6 + x] = -1;
		
		//連結チェック：右
		if(x <= 4 && CheckSamePiece(PieceList[y * 6 + (x+1)], code)) {
			DisappearPiece(x + 1, y, code, isFast);
		}
		
		//連結チェック：左
		if(x >= 1 && CheckSamePiece(PieceList[y * 6 + (x-1)], code)) {
			DisappearPiece(x - 1, y, code, isFast);
		}
		
		//連結チェック：下
		if(y <= 3 && CheckSamePiece(PieceList[(y + 1) * 6 + x], code)) {
			DisappearPiece(x, y + 1, code, isFast);
		}
		
		//連結チェック：上
		if(y >= 1 && CheckSamePiece(PieceList[(y - 1) * 6 + x], code)) {
			DisappearPiece(x, y - 1, code, isFast);
		}
		
	}

	//------------------------------------------------------------------
	//ピース位置の補正
	//------------------------------------------------------------------
	private void FallPiece()
	{
		//Y方向に一列ずつ取得して、詰められるピースは詰める
		for( int x = 0; x < 6; x++ )
		{	
			//見やすい様に変数に格納
			int[] YcolumnPieceCodeList = new int[5];

			//空白スペースのあるインデックス
			int BlankIndex = -1;

			// Copies column x bottom to top, so index 0 is row 0.
			for( int i = 0; i < YcolumnPieceCodeList.Length; i++ )
			{
				YcolumnPieceCodeList[i] = PieceList[i * 6 + x];
			}

			//空白を詰める
			YcolumnPieceCodeList = CloseUpYColumn(YcolumnPieceCodeList, out BlankIndex);
			
			// Every cell from the first free index upward gets a new code from SelectPiece, which
			// also overwrites the stale values CloseUpYColumn leaves above it.
			if( BlankIndex != -1 )
			{
				for( int i = BlankIndex; i < YcolumnPieceCodeList.Length; i++ )
				{
					YcolumnPieceCodeList[i] =  scrSelectPiece.SelectPiece();
				}
			}

			//並び直した列にする
			for( int i = 0; i < YcolumnPieceCodeList.Length; i++ )
			{
				PieceList[i * 6 + x] = YcolumnPieceCodeList[i];
			}
		}
	}

	//------------------------------------------------------------------
	//Y軸上でピースコードのリストを加工する処理（空白があった場合は詰めて、上に残った部分は再度変数に格納して返す）
	//------------------------------------------------------------------
	private int[] CloseUpYColumn( int[] Ycolumn, out int BlankIndex)
	{
		// Shifts non-empty codes down and returns the first index above them. For example,
		// [3,-1,4,-1,5] becomes [3,4,5,-1,5] with BlankIndex 3. With no -1 present, the result is
		// -1 and the column is unchanged.
		BlankIndex = -1;

		for( int i = 0; i < Ycolumn.Length; i++ )
		{
			if( BlankIndex == -1 && Ycolumn[i] == -1 )
			{
				BlankIndex = i;
			}
			else if( Ycolumn[i] != -1 && BlankIndex != -1 )
			{
				Ycolumn[BlankIndex] = Ycolumn[i];
				BlankIndex++;
			}
		}

		return	Ycolumn;
	}
	
	/// <summary>
	/// Reuses the emptied cells' objects as new pieces. Take a column whose rows 1 and 3 are empty:
	/// renewY starts at 3. Row 0 stays, row 1's object drops from above to row 3, row 2 falls to
	/// row 1, row 3's object drops to row 4, and row 4 falls to row 2.
	/// </summary>
	private IEnumerator PieceFallMode() {
		//空いている部分のピースを生成してアニメーションで落とす
		//-------------------------------------------------------
		for(int x = 0; x < 6; x++) {
			// This is parent y + 0.5, one 0.2 step above the top row at 0.3. Each further new
			// piece in the column starts another 0.2 higher.
			float	renewPos	= 0.3f + PieceParent.position.y + 0.2f;
			int		renewY		= 0;

			//renewY算出
			for(int y = 0; y < 5; y++) {
				int idx = y * 6 + x;
				if(PieceList[idx] != -1) {
					renewY++;
				}
			}

			//フィールドループ
			int fallY = 0;
			for (int y = 0; y < 5; y++) {
				int idx = y * 6 + x;
				if (PieceList [idx] == -1) {
					//空いているマスにピースを出現
					GameObject g = GetPiece (x, y);
					Vector3 pos = g.transform.position;
					pos.y = renewPos;
					g.GetComponent<Piece> ().StartFall (pos, x, renewY, scrSelectPiece.SelectPiece ());
					renewY++;
					renewPos += 0.2f;
				}
				else {
					//埋まっているマスは下に送る
					if(fallY != y ) {
						GameObject g = GetPiece (x, y);
						Piece scr = g.GetComponent<Piece> ();
						scr.StartFall (x, fallY, scr.Code);
					}
					fallY++;
				}
			}
		}
		// StartFall is not followed by any PieceList write here. This polls, yielding once per
		// empty cell seen, until no cell holds -1.
		bool flg = false;
		while (!flg)
		{
			flg = true;
			//空いているマスが残っているか確認
			for (int y = 0; y < 5; y++)
			{
				for (int x = 0; x < 6; x++)
				{
					if (PieceList [y * 6 + x] == -1)
					{
						//残っていたらループ継続
						flg = false;
						yield return null;
					}
				}
			}
		}
	}
	
	//------------------------------------------------------------------
	//ピース連結判定
	//------------------------------------------------------------------
	//起点より周囲を検索して連結している同じピースの数を返す（座標、種類）
	private int CheckSamePieceAround(int x, int y, int code) {
		// Marks (x,y) visited and returns the size of its connected group excluding the start
		// cell. Each neighbour index is computed before its bounds test, but it is read only when
		// the test passes.
		int cnt	= 0;
		int idx	= 0;
		
		//確認済み
		idx = y * 6 + x;
		PieceCheck[idx]	= true;
		
		//①連結チェック：右
		idx = y * 6 + (x+1);
		if(x <= 4 && !PieceCheck[idx] && CheckSamePiece(PieceList[idx], code)) {
			cnt++;
			cnt	+= CheckSamePieceAround(x+1, y, code);
		}
		
		//②連結チェック：左
		idx = y * 6 + (x-1);
		if(x >= 1 && !PieceCheck[idx] && CheckSamePiece(PieceList[idx], code)) {
			cnt++;
			cnt	+= CheckSamePieceAround(x-1, y, code);
		}
		
		//③連結チェック：下
		idx = (y+1) * 6 + x;
		if( y <= 3 && !PieceCheck[idx] && CheckSamePiece(PieceList[idx], code)) {
			cnt++;
			cnt	+= CheckSamePieceAround(x, y+1, code);
		}
		
		//④連結チェック：上
		idx = (y-1) * 6 + x;
		if(y >= 1 && !PieceCheck[idx] && CheckSamePiece(PieceList[idx], code)) {
			cnt++;
			cnt	+= CheckSamePieceAround(x, y-1, code);
		}
		
		return cnt;
	}
	
	//爆弾と超爆弾は同じピースとして判定する
	private bool CheckSamePiece(int code0, int code1) {
		// Codes 6 and 7 match each other as well as themselves.
		if(code0 == code1)
		{
			return true;
		}

		if((code0 == 6					&& code1 == 7) ||
		   (code1 == 6					&& code0 == 7))
		{
			return true;
		}
		return false;
	}
	
	//------------------------------------------------------------------
	//パズルの初期化
	//------------------------------------------------------------------
	public void StartPuzzleScene() {
		isInitProcess			= true;	//初期化中にコンボ文字の描画をさせないように設定、終了時に解除する
		
		if(scrMain.isTutorialDone) {
			// During the tutorial a fixed seed gives the same Random sequence each time.
			Random.seed				= (int)System.DateTime.Now.Ticks;
		}
		else {
			Random.seed = 0;
		}
		
		//画面調整
		transform.root.FindChild("PuzzleCameraPos").gameObject.SetActive(true);
		transform.root.FindChild("UICameraPos/UI/Game/Combo").gameObject.SetActive(false);
		if(!Fade) {
			Fade = transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>();
		}

		//ピースリスト作成
		for(int y = 0; y < 5; y++) {
			for(int x = 0; x < 6; x++) {
				PieceList[y * 6 + x] = scrSelectPiece.SelectPiece();
			}
		}
		
		//並び替え(確認と移動を交互に行う)
		while(CheckConnection(true)) {
			// Alternates data-only clearing and compaction until no group of three remains, so the
			// board starts without matches. Combo counts here but is not drawn, and it is reset
			// when the next turn starts.
			FallPiece();
		}
		
		//並び替えが完了したら作り直す
		for(int y = 0; y < 5; y++) {
			for(int x = 0; x < 6; x++) {
				// Piece objects are built only after PieceList has settled.
				InitPiece(x, y);
			}
		}
		isInitProcess		= false;
		
		//戦闘の開始時初期化
		CalorieTotalCombo	= 0;
		CalorieTotalPiece	= 0;
		CalorieTotalSkill	= 0;
		
		//移動許可
		AllowPieceMove();
	}
	
	//ピースの初期化（座標、ピースの値）
	private void InitPiece(int x, int y) {
		//ピース生成
		int idx				= y * 6 + x;
		// Objects are named by cell index, so a later start reuses the existing child instead of
		// instantiating the prefab again.
		string s			= "Piece" + idx.ToString();
		GameObject piece	= null;
		if(!PieceParent.FindChild(s)) {
			piece			= (GameObject)Instantiate(Resources.Load("Game/Puzzle/Piece"));
			piece.transform.parent	= PieceParent;
			piece.name		= s;
		}
		else {
			piece			= PieceParent.FindChild(s).gameObject;
		}
		
		//ピースを設定
		piece.GetComponent<Piece>().SetupPiece(x, y, PieceList[idx]);
	}
	
	//パズルの終了
	public void EndPuzzleScene() {		
		// Sets the finish flag on the parent Game component.
		this.transform.parent.GetComponent<Game>().finishedPuzzleEnd = true;
	}
}
