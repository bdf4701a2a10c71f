/*
 * Serializes the game's state into one encrypted string and stores it in PlayerPrefs, in the cloud
 * through GooglePGS and GoogleCloudSave, or both, then restores it the same way. PackAllData
 * writes a header, a save counter and a timestamp, then the parts from main, Achieve and
 * ItemManager, each ending in '.', and encrypts the result with crypt. UnpackAllData decrypts the
 * string and reads the same fields in the same order. Cloud work runs in coroutines that wait for
 * sign-in, then poll the cloud state once per frame. isSavingStrage and isLoadingStrage stay true
 * until that work ends, and useGoogle, itself saved, records the last cloud outcome.
 */
using UnityEngine;
using System.Collections;

public class save : MonoBehaviour
{
	[HideInInspector] public bool isSavingStrage;
	[HideInInspector] public bool isLoadingStrage;
	[HideInInspector] public bool useGoogle;

	/// <summary>
	/// SaveNum grows by one on each pack, and SaveTime holds the DateTime ticks of the last pack.
	/// Both are stored as hex.
	/// </summary>
	[HideInInspector] public int SaveNum;
	[HideInInspector] public long SaveTime;

	private GooglePGS		scrPGS;
	private main			scrMain;

	// 暗号化に必要な文字列
	private string sKey = "KEY_PLACEHOLDER_0123456789ABCDEF";
	private string sIV  = "IV_PLACEHOLDER__0123456789ABCDEF";

	void Awake(){

		// Assumes a child named System under the root carrying GooglePGS, and a main component on
		// the root itself.
		scrPGS = transform.root.FindChild("System").GetComponent<GooglePGS>();
		scrMain = transform.root.GetComponent<main>();
	}

	public void SaveData(){

		// Clears the pending-save flag that UnpackAllData and NewAllData set.
		main.ReserveSave = false;

		if(useGoogle){
			SaveData(STRAGE_ACCESS_TYPE.BOTH);
		}else{
			SaveData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		}
	}

	// セーブ
	public void SaveData(STRAGE_ACCESS_TYPE strage){

		// Packing runs before the switch, so SaveNum and SaveTime advance even when no storage
		// branch is taken.
		string dstr = PackAllData();

		isSavingStrage = true;
		switch(strage){
		case STRAGE_ACCESS_TYPE.LOCAL_ONLY:
			SaveLocal(dstr);
			// The local write is synchronous, so the flag drops at once. In BOTH it stays true
			// until the SaveCloud coroutine clears it.
			isSavingStrage = false;
			break;
		case STRAGE_ACCESS_TYPE.CLOUD_ONLY:
			StartCoroutine(SaveCloud(dstr));
			break;
		case STRAGE_ACCESS_TYPE.BOTH:
			SaveLocal(dstr);
			StartCoroutine(SaveCloud(dstr));
			break;
		default:
			break;
		}
	}

	// クラウドへセーブをするコルーチン
	IEnumerator SaveCloud(string	code) { 

		// Google 接続中ならここでストップ
		yield return StartCoroutine(WaitForSignInProcess());

		// エラー停止
		if(scrPGS.SignInState == SIGN_IN_STATE.SIGN_IN_FAILURE){
			isSavingStrage = false; 
			// With useGoogle false, later SaveData() calls go local only until a cloud success
			// sets it again.
			useGoogle = false;
			yield break; 
		}

		Debug.Log("------------ Save CLOUD begin  user:" + scrPGS.GoogleUserName);
		// クラウドへの turn contraol を作る
		GoogleCloudSave cloud = new GoogleCloudSave(); 
		cloud.SaveState(code);

		// 成功かどうかを待つ
		while(true){
			if( cloud.CloudState == CLOUD_DATA_STATE.SAVE_SUCCESS){
				isSavingStrage = false; 
				useGoogle = true;
				break; 
			} else if( cloud.CloudState == CLOUD_DATA_STATE.SAVE_FAILURE){
				useGoogle = false;
				isSavingStrage = false;
				yield break;
			}
			// Polls once per frame, and this loop has no timeout.
			yield return null;
		}

		Debug.Log( "------------ Save CLOUD finished  user:" + scrPGS.GoogleUserName );
	}

	// ロード
	public void LoadData(STRAGE_ACCESS_TYPE strage){

		//  ローカルとクラウドから読み込みを開始する
		isLoadingStrage = true; 

		// APP_LAUNCH and BOTH load the local copy first, and a cloud copy that arrives later
		// overwrites it. CLOUD_ONLY skips the local copy.
		string LoadedData = string.Empty;

		// ローカルから読みだして、ローカルしかない場合はデフォルトデータを作成して保存
		if( strage != STRAGE_ACCESS_TYPE.CLOUD_ONLY ){
			LoadedData = LoadLocal();
			if( LoadedData == string.Empty ){
				NewAllData(); // データが空場合はデフォルトデータを作成
				SaveData(STRAGE_ACCESS_TYPE.LOCAL_ONLY); // ロードできない、もしくはデータがない場合は新規データで開始
			} else {
				UnpackAllData(LoadedData);
			}
		}

		// ローカルのみの場合はそのまま返して終了
		if( strage == STRAGE_ACCESS_TYPE.LOCAL_ONLY ){
			isLoadingStrage = false;
			return;
		}
		
		// クラウドから読みだす
		if( useGoogle || strage == STRAGE_ACCESS_TYPE.CLOUD_ONLY || strage == STRAGE_ACCESS_TYPE.APP_LAUNCH){
			StartCoroutine(LoadCloud());
		} else{
			isLoadingStrage = false;
		}
	}

	// クラウドからロードするコルーチン
	IEnumerator LoadCloud(){

		bool copyCandy = false;

		// Google 接続中ならここでストップ
		yield return StartCoroutine(WaitForSignInProcess());

		// エラー停止
		if(scrPGS.SignInState == SIGN_IN_STATE.SIGN_IN_FAILURE){
			isLoadingStrage = false; 
			yield break;
		}

		Debug.Log("------------ Load CLOUD begin  user:" + scrPGS.GoogleUserName);

		// クラウドへの turn contraol を作る
		GoogleCloudSave cloud = new GoogleCloudSave(); 
		cloud.LoadState();

		string LoadedData = string.Empty;
		
		// ロード成功かすでに作成しているかを待つ
		while(true){
			if( cloud.CloudState == CLOUD_DATA_STATE.LOAD_SUCCESS){
				LoadedData = cloud.GetCloudData();
				useGoogle = true;
				copyCandy = true;
				break; 
			} else if( cloud.CloudState == CLOUD_DATA_STATE.LOAD_FAILURE){
				useGoogle = false; 
				isLoadingStrage = false; 
				yield break;
			} else if( cloud.CloudState == CLOUD_DATA_STATE.LOAD_SUCCESS_BUT_NULL){
				// The cloud is reachable but holds no data, so cloud use stays on and the locally
				// loaded state is kept.
				useGoogle = true;
				isLoadingStrage = false;
				yield break;
			}
			yield return null;
		}

		UnpackAllData(LoadedData); // クラウドから読みこんだデータで元に戻す
		if(copyCandy){
			scrMain.CopyCandyCloudToSoomla();
		}

		isLoadingStrage = false; 
		Debug.Log("------------ Load CLOUD finished  user:" + scrPGS.GoogleUserName);
	}

	// セーブ
	private void SaveLocal(string code){
		Debug.Log("-------------------- Save LOCAL begin --------------------");
		PlayerPrefs.SetString("data", code);
		PlayerPrefs.Save();
		Debug.Log("-------------------- Save LOCAL finished --------------------");
	}

	// ロードしてセーブデータを参照する
	private string LoadLocal(){

		Debug.Log("-------------------- Load LOCAL begin --------------------");
		// GetString returns an empty string when "data" is absent, and LoadData treats that as no
		// save.
		string ret = PlayerPrefs.GetString("data");
		Debug.Log("-------------------- Load LOCAL finished --------------------");
		return ret;
	}

	// Google サーバに接続などをしている最中なら待つコルーチン
	IEnumerator WaitForSignInProcess(){

		// Sign-in is requested on every cloud call, and the loop then waits for success or
		// failure.
		scrPGS.GoogleSignIn();

		while(true){
			if(scrPGS.SignInState == SIGN_IN_STATE.SIGN_IN_SUCCESS || 
			   scrPGS.SignInState == SIGN_IN_STATE.SIGN_IN_FAILURE){
				break;
			}
			yield return null;
		}
	}

	//値を文字列に変換
	private string PackAllData(){

		// The header is 8 characters, then 1 flag character, 8 hex digits of SaveNum, 16 hex
		// digits of SaveTime and '.'. UnpackAllData reads it at offsets 8, 9 and 17.
		string code = string.Empty; 
		code += "GMPZQ100";
		if(useGoogle){
			code += "1"; 
		}else{
			code += "0"; 
		}
		Debug.Log("- save PackAllData useGoogle : " + useGoogle);

		SaveNum++;
		code += NumToFixedWidthString(SaveNum, 8);
		Debug.Log("- save PackAllData SaveNum : " + SaveNum);

		SaveTime = System.DateTime.Now.Ticks;
		code += NumToFixedWidthString(SaveTime, 16);
		code += ".";
		Debug.Log("- save PackAllData SaveTime : " + new System.DateTime(SaveTime));

		// 本体
		code += scrMain.PackData() + ".";
		// The section order main, Achieve, ITEM must match UnpackAllData. No section may contain
		// '.', since the reader splits on it.
		code += transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().PackData() + ".";
		code += transform.root.FindChild("ITEM").GetComponent<ItemManager>().PackData() + ".";

		// 暗号化
		code = this.GetComponent<crypt>().Encrypt(sKey, sIV, code ); 

		// 値を返す
		return code;
	}

	//読み込んだ文字列からデータを展開
	public void UnpackAllData(string code){

		// Any failure in decrypting or parsing lands in the catch. code then holds the decrypted
		// text if Decrypt returned, or the raw input otherwise.
		try{

			// 一度読み込んで複合する
			code = this.GetComponent<crypt>().Decrypt(sKey, sIV, code );

			int pos = 0;

			string work = string.Empty;
			// A string with no '.' runs past its end and throws, which the catch handles.
			while(code[pos] != '.'){
				work += code[pos];
				pos++;
			}
			
			string tmp = string.Empty;
			Debug.Log("- load UnpackAllData product : " + work.Substring(0, 5));
			Debug.Log("- load UnpackAllData save version : " + work.Substring(5, 3));
			
			tmp = work.Substring(8, 1);
			if(tmp == "0"){
				useGoogle = false;
			} else{
				useGoogle = true;
			}
			Debug.Log("- load useGoogle : " + useGoogle);

			tmp = work.Substring(9, 8);
			// Parses with base 16 to match the hex written by NumToFixedWidthString.
			SaveNum = System.Convert.ToInt32(tmp, 16);
			Debug.Log("- load UnpackAllData SaveNum : " + SaveNum);

			tmp = work.Substring(17, 16);
			SaveTime = System.Convert.ToInt64(tmp, 16);
			Debug.Log("- load UnpackAllData SaveTime : " + new System.DateTime(SaveTime));

			// 本体描画
			work = string.Empty;
			pos++;
			while(code[pos] != '.'){
				work += code[pos];
				pos++;
			}
			scrMain.UnpackData(work);
			
			// スペシャルボードから達成率を取得
			work = string.Empty;
			pos++;
			while(code[pos] != '.'){
				work += code[pos];
				pos++;
			}
			transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().UnpackData(work);

			// ITEM描画
			work = string.Empty;
			pos++;
			while(code[pos] != '.'){
				work += code[pos];
				pos++;
			}
			transform.root.FindChild("ITEM").GetComponent<ItemManager>().UnpackData(work);

			
		}catch{

			// 空白の時は新規にデータを作る
			if(code == string.Empty){
				// Empty input starts fresh data. Any other unreadable input keeps the fields set
				// before the failure and flags a pending save.
				NewAllData();
			}else{
				// ロードできないのでリザーブセーブフラグを ON にしておく
				main.ReserveSave = true;
			}
		}
	}

	// ゲーム全データ初期化
	public void NewAllData(){

		Debug.Log("==== make NEW All data ====");

		useGoogle = false;
		SaveNum = 0;
		SaveTime = 0;

		scrMain.NewData();
		transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().NewData();
		transform.root.FindChild("ITEM").GetComponent<ItemManager>().NewData();
		
		// Flags that the new data still needs saving.
		main.ReserveSave = true;
	}

	// 数値から
	public string NumToFixedWidthString(int num, int keta){
		return NumToFixedWidthString((long)num, keta);
	}

	public string NumToFixedWidthString(long num, int keta){

		// Produces lowercase hex left-padded with zeros to keta digits, so 26 with keta 8 gives
		// "0000001a". A longer value is not truncated.
		string dstr = System.Convert.ToString(num, 16);
		int len = dstr.Length;
		string work = string.Empty;
		if(keta > len){
			work = 0.ToString("X" + (keta - len).ToString());
		}
		dstr = work + dstr;
		
		return dstr;
	}
}

/// <summary>
/// LoadData reads these values, and APP_LAUNCH tries the cloud even when useGoogle is false.
/// </summary>
public enum STRAGE_ACCESS_TYPE : int {
	APP_LAUNCH,
	BOTH,
	CLOUD_ONLY,
	LOCAL_ONLY
}
