/*
 * Drives a vertically scrolling achievement list. StartAchieveList must run first: it decides
 * which entries are shown, stacks the active children named "000" to "499" at 0.3 spacing into
 * AchiTable, and records where each of the five categories begins. SwipeAchieveList is then called
 * repeatedly to move the list by the swipe delta, snap it to 0.3 steps, clamp it, toggle the
 * arrows, activate rows near the view and highlight the current category. Achievement flags are
 * packed into two 16-character groups for saving and read back in the same child order.
 */
using UnityEngine;

public class AchieveList : MonoBehaviour {
	[HideInInspector]
	public float SnapGoal;
	[HideInInspector]
	public float SnapDelta;
	[HideInInspector]
	public GameObject TappedAchiList;
	[HideInInspector]
	public float[] CategoryY = new float[5];
	private AchieveCategory scrAchiCate;
	private GameObject ArrowUp;
	private GameObject ArrowDown;
	private GameObject[] AchiTable;
	private float LimitTop;
	private float LimitBottom;
	private Camera UICam;
	private float SwipeAreaTop;
	private float SwipeAreaBottom;
	private float InitialY;
	
	void Awake(){
		InitialY = transform.position.y;
	}
	
	public void StartAchieveList () {
		// Every reference used by SwipeAchieveList and CheckDisplayed is set up here, so this must
		// run before them.
		UICam = transform.root.FindChild("UICameraPos/UICamera").camera;
		SnapGoal = transform.position.y;
		scrAchiCate = transform.parent.FindChild("Category").GetComponent<AchieveCategory>();
		ArrowUp = transform.root.FindChild("UICameraPos/UI/Arrow/AchieveUp").gameObject;
		ArrowDown = transform.root.FindChild("UICameraPos/UI/Arrow/AchieveDown").gameObject;
		SwipeAreaTop = transform.parent.FindChild("SwipeTop").position.y;
		SwipeAreaBottom = transform.parent.FindChild("SwipeBottom").position.y;
		CheckEnabled ();
		GetAchiListTable ();
		CheckDisplayed(true);
	}
	
	/// <summary>
	/// All AchiList children are activated first, so each child's final activeSelf depends only on
	/// the second pass. GetAchiListTable relies on that state.
	/// </summary>
	private void CheckEnabled () {
		foreach(Transform obj in transform){
			if(obj.GetComponent<AchiList>()){
				obj.gameObject.SetActive(true);
			}
		}
		
		foreach(Transform obj in transform){
			if(obj.GetComponent<AchiList>()){
				AchiList ali = obj.GetComponent<AchiList>();
				if(ali.NextAchieve && !ali.isAchieve){
					ali.NextAchieve.SetActive(false);
				}
				if(ali.NotRelease){
					obj.gameObject.SetActive(false);
				}
			}
		}
	}
	
	private void GetAchiListTable () {
		int activeBoxCount = 0;
		foreach(Transform obj in transform){
			if(obj.GetComponent<AchiList>() && obj.gameObject.activeSelf){
				activeBoxCount ++;
			}
		}
		AchiTable = new GameObject[activeBoxCount];
		
		// Rows are placed top-down starting at 0.3. For example, three active rows get the heights
		// 0.3, 0 and -0.3.
		int al = 0;
		float posy = 0.3f;
		CategoryY[0] = 0;
		for(int i=0; i<500; i++){
			string s = i.ToString("D3");
			if(transform.FindChild(s)){
				GameObject obj = transform.FindChild(s).gameObject;
				if(obj.GetComponent<AchiList>() && obj.activeSelf){
					AchiTable[al] = obj;
					obj.transform.localPosition = new Vector3(0, posy, 0);
					posy -= 0.3f;
					al++;
				}
			}
			// After k placed rows, including row i itself if it is active, posy is 0.3 - 0.3k.
			// With 10 rows, the category starts at 2.7 + InitialY.
			if(s == "100" || s == "200" || s == "300" || s == "400"){
				CategoryY[i/100] = -posy + InitialY;
			}
		}
		LimitTop = 0f;
		// With 20 rows this gives 0.3 * 16 = 4.8.
		LimitBottom = 0.3f * (AchiTable.Length - 5 + 1);
	}
	
	/// <summary>
	/// Adds the integer Torophy of every achieved entry into the static Achieve.AchieveLevel, then
	/// draws that sum.
	/// </summary>
	public void ReculcAchieveLevel () {
		// 実績レベルの累積
		Achieve.AchieveLevel = 0;
		foreach(Transform obj in transform){
			if(obj.GetComponent<AchiList>() && obj.GetComponent<AchiList>().isAchieve){
				Achieve.AchieveLevel += (int)obj.GetComponent<AchiList>().Torophy;
			}
		}
		transform.parent.FindChild("Level").GetComponent<DrawNumber>().DrawNumSprite(Achieve.AchieveLevel);
	}
	
	public void SwipeAchieveList () {
		Vector3 Limit = transform.position;
		float startY = UICam.ScreenToWorldPoint(input.StartPos).y;
		if(input.SwipeDelta.y != 0 && startY > SwipeAreaBottom && startY < SwipeAreaTop){
			Limit.y += input.SwipeDelta.y;
			SnapDelta = input.SwipeDelta.y;
			if(input.SwipeDelta.y > 0){
				// An upward swipe rounds up to the next 0.3 step, so 1.0 becomes 1.0 - 0.1 + 0.3 =
				// 1.2. A downward swipe rounds down instead, so 1.0 becomes 0.9.
				SnapGoal = Limit.y - Limit.y % 0.3f + 0.3f;
				if(SnapGoal > LimitBottom){
					SnapGoal = LimitBottom;
				}
			}else{
				SnapGoal = Limit.y - Limit.y % 0.3f;
				if(SnapGoal < LimitTop){
					SnapGoal = LimitTop;
				}
			}
		}
		// Heights within 0.01 of a limit are clamped onto it, and the arrow for that direction is
		// hidden.
		if(Limit.y < LimitTop + 0.01f){
			Limit.y = LimitTop;
			ArrowUp.SetActive(false);
		}else if(!ArrowUp.activeSelf){
			ArrowUp.SetActive(true);
		}
		if(Limit.y > LimitBottom - 0.01f){
			Limit.y = LimitBottom;
			ArrowDown.SetActive(false);
		}else if(!ArrowDown.activeSelf){
			ArrowDown.SetActive(true);
		}
		
		// Easing only happens once the swipe has ended. Each call covers 40% of the remaining gap,
		// so a gap of 0.3 leaves 0.18. The overshoot check uses the sign of the last swipe.
		if(!input.isSwipe && Mathf.Abs(input.SwipeDelta.y) < 0.001f){
			if(Limit.y != SnapGoal){
				Limit.y += (SnapGoal - Limit.y) * 0.4f;
				if(( SnapDelta > 0 && Limit.y > SnapGoal ) || ( SnapDelta < 0 && Limit.y < SnapGoal ) ){
					Limit.y = SnapGoal;
					SnapDelta = 0;
				}
			}
		}
		CheckDisplayed ();
		// Category i owns heights above CategoryY[i] - 0.1, up to CategoryY[i+1] - 0.1. The last
		// category has no upper bound.
		for(int i=0; i<CategoryY.Length; i++){
			if((i<CategoryY.Length-1 && Limit.y > CategoryY[i] - 0.1f && Limit.y <= CategoryY[i+1] - 0.1f)
			|| (i == CategoryY.Length-1 && Limit.y > CategoryY[i] - 0.1f)){
				string CateName = "Category/Cate" + (i+1).ToString();
				GameObject CategoryObj = transform.parent.FindChild(CateName).gameObject;
				scrAchiCate.CloseUpCategory(CategoryObj);
			}
		}
		transform.position = Limit;
	}
	
	private void CheckDisplayed () {
		CheckDisplayed(false);
	}
	private void CheckDisplayed (bool forceRedraw) {
		// With localPosition.y = 1.2, FirstActive is 3, and rows 3 to 9 are activated. Negative
		// indices are skipped. Rows outside this window are never deactivated here.
		int FirstActive = Mathf.RoundToInt(transform.localPosition.y / 0.3f) - 1;
		for(int i=FirstActive; i<FirstActive+7; i++){
			if(i>= AchiTable.Length){
				break;
			}
			if((i>= 0 && !AchiTable[i].activeSelf) || (i>=0 && forceRedraw)){
				AchiTable[i].SetActive(true);
				AchiTable[i].GetComponent<AchiList>().Redraw();
			}
		}
	}
	
	/// <summary>
	/// TappedAchiList holds the one entry showing progress. Tapping it again reverts it, and
	/// tapping another entry moves the progress view there.
	/// </summary>
	public void ToggleAchieveListProgress () {
		if(!(input.FirstHit.collider.tag == "AchieveList")){
			return;
		}
		if(TappedAchiList == null){
			input.FirstHit.collider.gameObject.GetComponent<AchiList>().DrawProgress();
			TappedAchiList = input.FirstHit.collider.gameObject;
		}else if(TappedAchiList == input.FirstHit.collider.gameObject){
			input.FirstHit.collider.gameObject.GetComponent<AchiList>().DrawNormal();
			TappedAchiList = null;
		}else{
			TappedAchiList.GetComponent<AchiList>().DrawNormal();
			input.FirstHit.collider.gameObject.GetComponent<AchiList>().DrawProgress();
			TappedAchiList = input.FirstHit.collider.gameObject;
		}
	}
	
	//--------------------------------------------------//
	// 保存・読込
	public string PackData () {
		// 実績系のデータをまとめてパックする
		string data = "";
		data += PackDataByGroup(true);
		data += PackDataByGroup(false);
		return data;
	}
	/// <summary>
	/// The first group covers children up to the first name beginning with "2". The second group
	/// skips names beginning with "0" or "1". Flags are written first bit first, then padded on the
	/// right to 64 binary digits before conversion.
	/// </summary>
	private string PackDataByGroup (bool isFirst) {
		string data = "";
		
		foreach(Transform ach in transform){
			bool isTargetAchi = true;
			if(isFirst){
				if(ach.name.Substring(0,1) == "2"){
					break;
				}
			}else{
				if(ach.name.Substring(0,1) == "0" || ach.name.Substring(0,1) == "1"){
					isTargetAchi = false;
				}
			}
			
			if(isTargetAchi){
				if(ach.GetComponent<AchiList>().isAchieve){
					data += "1";
				}else{
					data += "0";
				}
			}
		}
		for(int i = data.Length; i < 64; i++){	// 最後のフラグも文字数を64に合わせる
			data += "0";
		}
		long ldata = System.Convert.ToInt64(data, 2);
		data = transform.root.GetComponent<save>().NumToFixedWidthString(ldata, 16);
		return data;
	}
	
	public void UnpackData (string data) {
		// 実績データを読み込む
		UnpackDataByGroup(data.Substring(0,16), true);
		UnpackDataByGroup(data.Substring(16,16), false);
	}
	/// <summary>
	/// UnpackData reads each 16-character group as hexadecimal. The bits are restored to 64 digits
	/// and consumed in the same child order as PackDataByGroup, one per targeted child.
	/// </summary>
	private void UnpackDataByGroup (string data, bool isFirst) {
		long ldata = System.Convert.ToInt64(data, 16);
		string bdata = System.Convert.ToString(ldata, 2).PadLeft(64, '0');
		int DataCount = 0;
		foreach(Transform ach in transform){
			bool isTargetAchi = true;
			if(isFirst){
				if(ach.name.Substring(0,1) == "2"){
					break;
				}
			}else{
				if(ach.name.Substring(0,1) == "0" || ach.name.Substring(0,1) == "1"){
					isTargetAchi = false;
				}
			}
			if(isTargetAchi){
				if(bdata[DataCount] == '1'){
					ach.GetComponent<AchiList>().isAchieve = true;
				}else{
					ach.GetComponent<AchiList>().isAchieve = false;
				}
				DataCount ++;
			}
		}
	}
	
	/// <summary>
	/// Clears the flag on every child, so each child is expected to carry AchiList.
	/// </summary>
	public void NewData () {
		foreach(Transform ach in transform){
			ach.GetComponent<AchiList>().isAchieve = false;
		}
	}

}
