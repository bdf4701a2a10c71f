/*
 * A shop character stays hidden until StartMapShop shows it just beside the player character. Each
 * frame after that it walks toward the character, sets its facing, and falls asleep after idling
 * for long enough. Tapping it opens the shop window. While the window is open, map input is
 * stopped and the map UI is hidden, and a coroutine restores both once the window's processing
 * flag clears. StartMapShop must run before Update, because it caches the character, map and
 * animator references that Update uses.
 */
using UnityEngine;
using System.Collections;

public class Shop : MonoBehaviour
{
	// public properties:

	public float SleepTime = 30.0f;

	[HideInInspector]
	public bool isDialog;

	// private properties:

	private Transform MyChar;
	private Map scrMap;

	private Animator Anim;

	private float speed = 0.003f;

	private float IdleElapsed;

	// monobehaviour functions:

	void Awake()
	{
		// shop is off.
		gameObject.SetActive(false);
	}

	// public functions:

	public void StartMapShop()
	{
		gameObject.SetActive(true);

		// initial position.
		if(!MyChar) {
			MyChar = transform.parent.FindChild("MyChar");
		}
		if(!scrMap) {
			scrMap = transform.root.FindChild("Game/Map").GetComponent<Map>();
		}
		if(!Anim) {
			Anim = transform.FindChild("1").GetComponent<Animator>();
		}
		Vector3 pos = transform.position;
		pos.x = MyChar.position.x + 0.16f;
		pos.y = MyChar.position.y - 0.16f;
		// Depth follows vertical position as y/10, the same rule Update applies after each step.
		pos.z = pos.y / 10f;
		transform.position = pos;
	}

	void Update()
	{
		float dist = Vector2.Distance(MyChar.position, transform.position);

		if(dist > 0.2f) {
			// Dividing the offset by dist/speed gives a step of exactly speed units along the line
			// to the character. For example, at dist 1 each frame moves 0.003 units, with no
			// deltaTime scaling.
			Vector3 dir = (MyChar.position - transform.position) / (dist / speed);
			dir.z = 0;
			Vector3 pos = transform.position;
			pos += dir;
			pos.z = pos.y / 10;
			transform.position = pos;

			IdleElapsed = 0f;
			if(Anim.GetBool("Sleep")) {
				Anim.SetBool("Sleep", false);
			}

			// The larger axis of the step picks the facing: +x gives 2, -x gives 4, +y gives 1 and
			// -y gives 3. A tie goes to the y axis.
			if(Mathf.Abs(dir.x) > Mathf.Abs(dir.y)) {
				if(dir.x > 0) {
					Anim.SetInteger("Direction", 2);
				} else {
					Anim.SetInteger("Direction", 4);
				}
			} else {
				if(dir.y > 0) {
					Anim.SetInteger("Direction", 1);
				} else {
					Anim.SetInteger("Direction", 3);
				}
			}
		} else {
			IdleElapsed += Time.deltaTime;
			// With the default SleepTime of 30, the shop sleeps after 30 idle seconds. Between 0.5
			// s and that point it shows Direction 0.
			if(IdleElapsed >= SleepTime) {
				Sleep();
			} else if(IdleElapsed > 0.5f) {
				Anim.SetInteger("Direction", 0);
			}
		}


		if(!isDialog) {
			// A tap only counts when the first game hit is this object's own collider.
			if(input.isTap && input.FirstHitGame && (input.FirstHitGame.collider.GetInstanceID() == GetComponent<Collider2D>().GetInstanceID())) {
				WakeUp();

				// Start ShopWindow.
				scrMap.StopInputOthers();
				transform.root.FindChild("UICameraPos/UI/Map").gameObject.SetActive(false);
				transform.root.FindChild("UICameraPos/UI/Shop").GetComponent<ShopWindow>().StartShopWindow();

				StartCoroutine(WaitForShopWindowProcess());
			}
		}
	}

	public void Sleep()
	{
		// Pinning IdleElapsed at SleepTime keeps Update's idle branch calling Sleep until the shop
		// moves again.
		IdleElapsed = SleepTime;
		if(!Anim.GetBool("Sleep")) {
			Anim.SetBool("Sleep", true);
		}
	}

	public void WakeUp()
	{
		IdleElapsed = 0f;
		if(Anim.GetBool("Sleep")) {
			Anim.SetBool("Sleep", false);
		}
	}

	// private functions:

	IEnumerator WaitForShopWindowProcess()
	{
		ShopWindow shop = transform.root.FindChild("UICameraPos/UI/Shop").GetComponent<ShopWindow>();
		while(shop.isShowWindowProcessing) { yield return null; }

		scrMap.AllowInputOthers();
		transform.root.FindChild("UICameraPos/UI/Map").gameObject.SetActive(true);
	}
}
