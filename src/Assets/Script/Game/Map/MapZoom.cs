/*
 * Drives the map camera's zoom from a vertical slider. Dragging the handle maps its height to a
 * target orthographic size, and every frame the camera eases toward that size. The Top and Bottom
 * child markers bound the handle, the object's own height is the neutral point, and isWorldMapMode
 * changes the zoom range. While the handle is dragged, the camera script's isDialog flag is set;
 * it is cleared when input stops.
 */
using UnityEngine;

public class MapZoom : MonoBehaviour {
	private Camera cam;
	private Camera UIcam;
	private GameCameraMap scrCam;
	private Transform Button;
	private float LimitTop;
	private float LimitBottom;
	private float CenterPos;
	public bool isWorldMapMode;
	
	// Use this for initialization
	void Awake () {
		SetupZoom();
	}
	
	private void SetupZoom(){
		scrCam = transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>();
		cam = transform.root.FindChild("GameCameraPos/GameCamera").GetComponent<Camera>();
		UIcam = transform.root.FindChild("UICameraPos/UICamera").GetComponent<Camera>();
		Button = transform.parent.FindChild("Zoom");
		LimitTop = transform.FindChild("Top").position.y;
		LimitBottom = transform.FindChild("Bottom").position.y;
		CenterPos = transform.position.y;
		DestSize = cam.orthographicSize;
	}
	
	private bool isSwipe;
	private float DestSize;
	
	// Update is called once per frame
	void Update () {
		// During a map scroll the slider is ignored, unless a drag of the handle is already under
		// way.
		if(scrCam.isMapScrolling && !isSwipe){
			return;
		}
		if(input.isPress || input.isSwipe){
			if(input.CurrentHit && input.CurrentHit.collider.GetInstanceID() == GetComponent<BoxCollider2D>().GetInstanceID()){
				isSwipe = true;
				scrCam.isDialog = true;
			}
		}
		if(input.isNoInput){
			isSwipe = false;
			scrCam.isDialog = false;
		}
		
		if(isSwipe){
			Vector3 ButtonPos = Button.position;
			ButtonPos.y = UIcam.ScreenToWorldPoint(input.CurrentPos).y;
			if(ButtonPos.y > LimitTop){
				ButtonPos.y = LimitTop;
			}
			if(ButtonPos.y < LimitBottom){
				ButtonPos.y = LimitBottom;
			}
			Button.position = ButtonPos;
			
			float scale = 1f;
			// Size runs linearly from 1 at the centre to 0.2 at the top and 1.8 at the bottom, or
			// 0.8 and 3 in world-map mode; a smaller orthographic size shows less of the map.
			if(ButtonPos.y > CenterPos){
				if(!isWorldMapMode){
					scale = 1f - (CenterPos - ButtonPos.y) / (CenterPos - LimitTop) * 0.8f;
				}else{
					scale = 1f - (CenterPos - ButtonPos.y) / (CenterPos - LimitTop) * 0.19999999f;
				}
			}else{
				if(!isWorldMapMode){
					scale = 1f + (CenterPos - ButtonPos.y) / (CenterPos - LimitBottom) * 0.79999995f;
				}else{
					scale = 1f + (CenterPos - ButtonPos.y) / (CenterPos - LimitBottom) * 2f;
				}
			}
			DestSize = scale;
		}
		
		Snap();
	}
	
	/// <summary>
	/// Sets the size and handle straight to neutral without easing, running SetupZoom first if
	/// called before Awake.
	/// </summary>
	public void ResetZoom(){
		DestSize = 1f;
		if(!cam || !Button){
			SetupZoom();
		}
		cam.orthographicSize = 1f;
		Button.localPosition = new Vector3(0f, 0f, Button.localPosition.z);
	}
	
	private void Snap(){
		
		if(Mathf.Abs(DestSize - cam.orthographicSize) > 0.001f){
			// Each frame closes 30% of the gap; going from 1 toward 1.8, the first step gives
			// 1.24. Within 0.001 the size is set exactly, and outside world-map mode the camera
			// limits are recomputed while the size changes.
			cam.orthographicSize += (DestSize - cam.orthographicSize) * 0.3f;
			if(!isWorldMapMode){
				scrCam.SetCameraLimit();
			}
		}else{
			cam.orthographicSize = DestSize;
		}
	}
}
