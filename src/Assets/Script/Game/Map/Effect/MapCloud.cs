/*
 * Places a cloud at a random spot around the "Field" object, gives it a random size, and moves it
 * right each frame. When it passes the right limit it jumps back to the left limit. StartMapCloud
 * must run before Update, because Update reads the camera and the "Cloud" child that it looks up.
 * While the camera moves, only the "Cloud" child is shifted against the camera's movement, more
 * strongly for larger clouds.
 */
using UnityEngine;

public class MapCloud : MonoBehaviour
{
	// private properties:

	private float LimitLeft;
	private float LimitRight;
	private float Speed;

	private GameCameraMap scrCam;
	private Transform Cloud;
	private float camMoveRatio = 0.1f;

	// public functions:

	public void StartMapCloud(float width, float height)
	{
		// init.
		scrCam = transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>();
		Transform mapBg = transform.parent.parent.parent.FindChild("Field");
		LimitLeft = mapBg.position.x - width;
		LimitRight = mapBg.position.x + width;
		transform.position = new Vector3(Random.Range(LimitLeft, LimitRight), Random.Range(mapBg.position.y - height, mapBg.position.y + height), 0f);
		Vector3 pos = transform.localPosition;
		pos.z = 0f;
		transform.localPosition = pos;

		// scale.
		float scale = Random.Range(1f, 2f);
		transform.localScale = new Vector3(scale, scale, 1);

		// shadow.
		Transform shadow = transform.FindChild("Shadow");
		pos = shadow.localPosition;
		pos.y -= scale * 0.2f;
		pos.x += scale * 0.05f;
		// A scale of 1 leaves the shadow at z 0, and a scale of 2 puts it at z 0.1.
		pos.z = scale * 0.1f - 0.1f;
		shadow.localPosition = pos;

		// Speed.
		Speed = scale * 0.0002f;

		camMoveRatio = scale * 0.2f;

		Cloud = transform.FindChild("Cloud");
	}

	void Update()
	{
		Vector3 pos = transform.position;
		pos.x += Speed;

		if(scrCam.isCameraMove) {
			Vector3 cloudPos = Cloud.position;
			// The offset is MoveDelta × 0.2 × scale², so a scale-2 cloud moves 0.8 of the delta.
			cloudPos -= (Vector3)scrCam.MoveDelta * transform.localScale.x * camMoveRatio;
			Cloud.position = cloudPos;
		}

		// The wrap checks this transform only, so the child's camera offset carries over.
		if(pos.x > LimitRight) {
			pos.x = LimitLeft;
		}

		transform.position = pos;
	}
}
