using UnityEngine;
using System.Collections;

public class AttackList : MonoBehaviour {
	public Color 		FadeColor;
	private main		scrMain;
	
	private Transform	ItemList;					//アイテムリスト本体
	private float		LimitLeft;					//リストを操作出来る横位置の制限値
	private float		LimitRight;					//リストを操作出来る横位置の制限値
	
	private float		LimitTop;					//リストを操作出来る縦位置の制限値
	private float		LimitBottom;				//リストを操作出来る縦位置の制限値				
	
	private GameObject	ArrowUp;					//上へ行けることを示す矢印の表示管理
	private GameObject	ArrowDown;					//下へ行けることを示す矢印の表示管理
	private GameObject	ArrowLeft;					//左へ行けることを示す矢印の表示管理
	private GameObject	ArrowRight;					//右へ行けることを示す矢印の表示管理
	
	private bool		isHowToRunning;				//説明表示中か
	private int			HowToNum;					//表示中の説明の番号
	private string[]	HowToJP		= new string[] {"タップすると詳しい情報が！", "バトルでレベルアップするよ", "レベルアップで威力アップ！", "\u3000\u3000スキルは装備してね！"};
	private string[]	HowToEN		= new string[] {"Tap:show descriptions.", "Level grows in Battle.", "Turns up by its level.", "\u3000\u3000: Equip for use."};
	
	void Awake() {
		scrMain		= transform.root.GetComponent<main>();
		ItemList	= transform.root.FindChild("ITEM");
		ArrowUp		= transform.root.FindChild("UICameraPos/UI/Arrow/Up").gameObject;
		ArrowDown	= transform.root.FindChild("UICameraPos/UI/Arrow/Down").gameObject;
		ArrowLeft	= transform.root.FindChild("UICameraPos/UI/Arrow/Left").gameObject;
		ArrowRight	= transform.root.FindChild("UICameraPos/UI/Arrow/Right").gameObject;

		transform.root.GetComponent<resource>().SetParticleTexture( transform.FindChild("Char/particle").gameObject, 2 );
  	}
	
	public IEnumerator AttackListProcess()
	{
		StartAttackList();
		Utility scrUtil = transform.root.GetComponent<Utility>();

		//ここから次が押されるまで戻らない
		while(true)
		{
			#if UNITY_IOS || UNITY_ANDROID
				if(Application.platform == RuntimePlatform.Android
			       && Input.GetKeyDown(KeyCode.Escape))
				{
					break;
				}
			#endif
			
			if(input.isTap && input.FirstHit )
			{
				//主な動作
				if(input.FirstHit.collider.tag == "Item")
				{
					//アイテムにタッチしたら
					transform.root.GetComponent<Utility>().HideArrow();
					transform.FindChild( "Back(AttackList)" ).gameObject.SetActive( false);
					yield return StartCoroutine( scrUtil.ShowItemInfoProcess( input.FirstHit.collider.gameObject ) );
					transform.FindChild( "Back(AttackList)" ).gameObject.SetActive( true);
					scrUtil.ShowArrow(true, true, true, true);
				}
				else if(input.FirstHit.collider.gameObject.name == "Back(AttackList)")
				{
					//戻るボタンを押したら(コライダーで判定)
					break;
				}	
			}
			
			SwipeList();
			yield return null;
		}
		EndAttackList();
	}
	
	
	//リストの移動処理
	private void SwipeList()
	{
		Vector3	p = ItemList.position;
		p += (Vector3)input.SwipeDelta;
		
		//リストの座標に制限を掛ける(左右)
		if(p.x < LimitLeft)
		{
			p.x = LimitLeft;
		}
		
		if(p.x > LimitRight)
		{
			p.x = LimitRight;
		}
		
		//リストの座標に制限を掛ける(上下)
		if(p.y < LimitBottom)
		{
			p.y = LimitBottom;
		}
		
		if(p.y > LimitTop)
		{
			p.y = LimitTop;
		}
		
		//座標を直接UIに反映
		ItemList.position = p;
		
		//リストの座標から矢印の表示非表示を調整(左右)
		if(p.x - LimitLeft < 0.04f)
		{
			ArrowRight.SetActive(false);
		}
		else
		{
			ArrowRight.SetActive(true);
		}
		
		if(LimitRight - p.x < 0.04f)
		{
			ArrowLeft.SetActive(false);
		}
		else
		{
			ArrowLeft.SetActive(true);
		}
		
		//リストの座標から矢印の表示非表示を調整(上下)
		if(p.y - LimitBottom < 0.04f)
		{
			ArrowUp.SetActive(false);
		}
		else
		{
			ArrowUp.SetActive(true);
		}
		
		if(LimitTop - p.y < 0.04f)
		{
			ArrowDown.SetActive(false);
		}
		else
		{
			ArrowDown.SetActive(true);
		}
	}

	
	//------------------------------------------------------------------
	//攻撃一覧処理
	//------------------------------------------------------------------
	//攻撃一覧の初期化
	private void StartAttackList()
	{
		Utility scrUtil = transform.root.GetComponent<Utility>();

		//攻撃一覧全体を表示
		this.gameObject.SetActive(true);
		
		//アイテム一覧全体を表示
		transform.parent.FindChild("Blind").gameObject.SetActive( true );
		transform.root.FindChild( "Game/Map/World" ).gameObject.SetActive( false );
		ItemList.gameObject.SetActive( true );

		Vector3	p = transform.parent.FindChild( "ItemListPos" ).position;	//リストの開始位置を設定
		ItemList.position = p;	//リストを転送
		
		//画面を暗めに
		transform.root.FindChild( "UICameraPos/Fade" ).GetComponent<fade>().StartFade( FadeColor, 0.2f, FADE_TYPE.SHOP_BG );
		
		//矢印を表示
		scrUtil.ShowArrow( true, true, true, true );
		
		//コイン・キャンディレベルの更新
		scrMain.RedrawCoinCandyLevel( this.transform );

		//リスト書き換え（スキルの時）
		ItemList.GetComponent<ItemManager>().Replace(REPLACE_TYPE.SKILL_LIST);

		//移動可能範囲指定
		LimitRight = p.x ;
		LimitBottom	= p.y;
		LimitLeft	= LimitRight - 1.6f;
		LimitTop	= ItemList.GetComponent<ItemManager>().LimitTop;
		
		//説明の表示開始
		StartCoroutine( ShowHowTo() );
	}
	
	//説明を順番に表示
	private IEnumerator ShowHowTo()
	{
		TextMesh Tex = transform.FindChild( "HowTo/Message" ).GetComponent<TextMesh>();
		isHowToRunning = true;
		
		while(isHowToRunning)
		{
			//スキルの説明の時だけ画像を表示
			if(HowToNum == 3)
			{
				transform.FindChild( "HowTo/Pict/Skill" ).gameObject.SetActive( true );
			}
			else
			{
				transform.FindChild( "HowTo/Pict/Skill" ).gameObject.SetActive( false );
			}
			
			if(scrMain.Japanese)
			{
				Tex.text = HowToJP[HowToNum];
				HowToNum++;
				if(HowToJP.Length == HowToNum)
				{
					HowToNum = 0;
				}
			}
			else
			{
				Tex.text = HowToEN[HowToNum];
				HowToNum++;
				if(HowToEN.Length == HowToNum)
				{
					HowToNum = 0;
				}
			}
			
			yield return new WaitForSeconds( 12f );
		}
	}
	
	//攻撃一覧の終了
	private void EndAttackList()
	{
		isHowToRunning = false;
		
		//画面を元に戻す
		transform.root.FindChild( "UICameraPos/Fade" ).GetComponent<fade>().StartFade( new Color(0,0,0,0), 0.2f, FADE_TYPE.SHOP_BG );
		transform.parent.FindChild( "Blind" ).gameObject.SetActive( false );
		transform.root.GetComponent<Utility>().HideArrow();
		transform.root.FindChild( "Game/Map/World" ).gameObject.SetActive( true );
		ItemList.gameObject.SetActive( false );
		this.gameObject.SetActive(false);
	}
}
