/*
 * Shows a one-line description of the status icon under a press, but only in the PUZZLE scene.
 * When the first hit collider is tagged "Item", it activates the "Message" child and looks up the
 * collider's name in InfoText. The text is Japanese or English depending on main's Japanese flag.
 * Without such a press the message is hidden again.
 */
using UnityEngine;

public class StatusInfo : MonoBehaviour {

	GameObject MessageObj;
	TextMesh Message;
	main scrMain;
	
	/// <summary>
	/// Each row holds an icon name, the Japanese text and the English text.
	/// </summary>
	string[][] InfoText ={
		new string[]{string.Empty, string.Empty, string.Empty},
		new string[]{"StatPoison", "ターンごとにダメージ", "Damage every turn"},
		new string[]{"StatHeal", "ターンごとに回復", "Heal every turn"},
		new string[]{"StatAtkUp", "攻撃力アップ", "Increase base strength"},
		new string[]{"StatAtkDown", "攻撃力ダウン", "Decrease base strength"},
		new string[]{"StatPotion1", "瀕死時にやんわり自動回復", "Auto small heal in low HP"},
		new string[]{"StatPotion2", "瀕死時にそこそこ自動回復", "Auto mid-heal in low HP"},
		new string[]{"StatPotion3", "瀕死時にすごーく自動回復", "Auto large heal in low HP"},
		new string[]{"StatCalori", "全カロリ装備で威力アップ", "Increase Calori damage"},
		new string[]{"StatCruller", "クローラークルーラー段階強化", "Step-up Cruller damage"},
		new string[]{"StatRevive", "１回だけ復活", "Revive once"},
		new string[]{"StatLifeUp", "回復ピースが出やすい", "Rise heart piece ratio"},
		new string[]{"StatCoinUp", "コイン増額中！", "Increase coins"},
		new string[]{"StatExpUp", "経験値増額中！", "Increase Exp"},
		new string[]{"StatBomb", "数ターン後にダメージ", "Damage some turn later"},
		new string[]{"StatGift1", "お宝出現率心なしかアップ", "Increase drop treasure+"},
		new string[]{"StatGift2", "お宝出現率地味にアップ！", "Increase drop treasure++"},
		new string[]{"StatGift3", "お宝出現率そこそこアップ！", "Increase drop treasure+++"},
		new string[]{"StatKoeru", "肥える力で攻撃力アップ", "The fat echo bring strength"}
	};
	
	void Start(){
		MessageObj = transform.FindChild("Message").gameObject;
		Message = transform.FindChild("Message").gameObject.GetComponent<TextMesh>();
		scrMain = transform.root.GetComponent<main>();
	}
	
	void Update(){
		
		if(main.Scene != SCENE_ID.PUZZLE)return;
			
			// The message stays up only while the press lasts and is hidden on the first frame
			// without one.
			if( input.isPress && input.FirstHitGame && input.FirstHitGame.collider.tag == "Item" ){
				if(!MessageObj.activeSelf){
					MessageObj.SetActive(true);
				}
				ShowInfoMessage(input.FirstHitGame.collider.name);
			}else if( MessageObj.activeSelf ){
				MessageObj.SetActive(false);
			}
			
	}
		
	void ShowInfoMessage(string collName){
		
		// No break, so the last matching row wins; with no match, the previous text stays.
		foreach(string[] si in InfoText){
			if(collName == si[0]){
				if(scrMain.Japanese){
					Message.text = si[1];
				}else{
					Message.text = si[2];
				}
			}
		}

	}
}
