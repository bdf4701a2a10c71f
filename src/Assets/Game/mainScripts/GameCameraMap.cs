/*
 * Drives the map scene's camera each frame: it locks onto the character, pans by swipe, or eases
 * toward a destination, then clamps to rectangular limits and records how far it moved. The snap
 * methods only set state that Update consumes. StartGameCameraMap warps to the character, resets
 * zoom and sets limits, then seeds PreviousPos so the first MoveDelta is not a jump.
 */
using UnityEngine;


public class GameCameraMap : MonoBehaviour {

	[HideInInspector] public bool isSnapping;
	[HideInInspector] public bool isDialog;
	[HideInInspector] public bool isCameraMove;
	[HideInInspector] public Vector2 MoveDelta;
	[HideInInspector] public Vector3 centerPos;
	[HideInInspector] public bool isMapScrolling;

	Vector3 PreviousPos; // 動いた距離を計測するのに使う
	Transform myChar; // 追尾する対象
	
	bool isFollowCamera;
	
	float LimitLeft;
	float LimitRight;
	float LimitTop;
	float LimitBottom;

	Vector3 DestPos;
	bool isFollowingMyChar;

	float DefaultZ;

	Animation CamAnim;

	void Awake() {
		myChar = transform.root.FindChild("Game/Map/MyChar");
		DefaultZ = transform.position.z;
		CamAnim = GetComponent<Animation>();
	}

	void Update () {
		if (main.Scene != SCENE_ID.MAP) return;

		if (input.isSwipe) {
			isMapScrolling = true;
		}
		else {
			isMapScrolling = false;
		}

		if (input.isNoInput) {
			isCameraMove = false;
		}
		// カメラ追尾
		if (isFollowCamera) {
			Vector3 v = myChar.position;
			v.z = transform.position.z;
			transform.position = v;
			isCameraMove = true;
		}
		
		// カメラスクロール
		float delta = Vector2.Distance(Vector2.zero, input.SwipeDeltaGameCam);
		// A swipe pan drops follow mode, but it stops an active snap only while the swipe is still
		// held.
		if (delta > 0 && !isDialog)
		{
			if (input.isSwipe) {
				isSnapping = false;
			}
			Vector3 v = transform.position;
			v.x -= input.SwipeDeltaGameCam.x;
			v.y -= input.SwipeDeltaGameCam.y;
			transform.position = v;
			isFollowCamera = false;
			
			isCameraMove = true;
		}

		if (isSnapping) {
			isFollowCamera = false;

			float z = transform.position.z;
			Vector3 v = transform.position;
			if (isFollowingMyChar) {
				DestPos = myChar.position;
			}
			// Covers 4% of the remaining gap per frame: from 10 units away it moves 0.4, leaving
			// 9.6, so the motion slows as it nears the target.
			v = v + (DestPos - transform.position) * 0.04f;
			v.z = z;
			transform.position = v;

			isCameraMove = true;

			// The Vector2 conversion compares x and y only, so the camera's z offset never blocks
			// arrival.
			if (Vector2.Distance(DestPos, transform.position) < 0.01f) {
				isSnapping = false;
				if (isFollowingMyChar) {
					// Once the character is reached, follow mode copies its position every frame
					// instead.
					isFollowCamera = true;				
				}
				else {
					transform.position = DestPos;				
				}
				isFollowingMyChar = false;
			}
		}
		 
		CheckMoveLimit();
		
		// Measured after clamping, so a pan into a limit reports zero movement.
		MoveDelta = transform.position - PreviousPos;
		PreviousPos = transform.position;
	}

	void CheckMoveLimit ()
	{
		Vector3 v = transform.position;

		// カメラの移動が制限範囲以上行かないように
		if (v.x > LimitRight) v.x = LimitRight; 
		if (v.x < LimitLeft) v.x = LimitLeft;
		if (v.y > LimitTop) v.y = LimitTop;
		if (v.y < LimitBottom) v.y = LimitBottom;
		
		transform.position = v;
	}

	public void StartSnapMyChar() {
		StartSnapMyChar(false);
	}

	public void StartSnapMyChar(bool isWarp) {
		isFollowingMyChar = true;
		if (isFollowCamera) {
			return;
		}
		isSnapping = true;
		DestPos = myChar.position;
		if (isWarp) {
			isSnapping = false;
			// Uses the z stored in Awake, keeping the camera at its original depth.
			transform.position = new Vector3(DestPos.x, DestPos.y, DefaultZ);
		}
	}

	public void StartSnap(Vector3 pos) {
		StartSnap(pos, false);
	}

	public void StartSnap(Vector3 pos, bool isWarp) {
		isSnapping = true;
		isFollowingMyChar = false;
		DestPos = new Vector3(pos.x, pos.y, transform.position.z);
		if (isWarp) {
			isSnapping = false;
			transform.position = DestPos;
		}
	}

	public void StartGameCameraMap() {
		StartSnapMyChar(true);
		ResetCameraZoom();
		SetCameraLimit();
		PreviousPos = transform.position;
	}

	public void Quake() {
		CamAnim.Play();
	}

	public void SetCameraLimit() {
		string mapPath = "Game/Map/World/" + main.CurrentWorld.ToString() + "/Field";
		Vector3 size = transform.root.FindChild(mapPath).localScale * 0.5f;
		Vector2 worldSize = transform.root.GetComponent<Utility>().GetWorldScreenSize(transform.FindChild("GameCamera").camera);
		// For example, a field scale of 20 gives a half-size of 10; with worldSize.x 3 and
		// centerPos.x 0, x stays within -7 to 7.
		LimitLeft = -size.x + worldSize.x + centerPos.x;
		LimitRight = size.x - worldSize.x + centerPos.x;
		LimitTop = size.y - worldSize.y + centerPos.y;
		LimitBottom = -size.y + worldSize.y + centerPos.y;
		
		CheckMoveLimit();
	}
	
	public void SetCameraLimit(float left, float right, float top, float bottom) {
		ResetCameraZoom();
		LimitLeft = left;
		LimitRight = right;
		LimitTop = top;
		LimitBottom = bottom;
		
		CheckMoveLimit();
	}

	private void ResetCameraZoom() {
		transform.root.FindChild("UICameraPos/UI/Map/Zoom/BG").GetComponent<MapZoom>().ResetZoom();
	}
}
