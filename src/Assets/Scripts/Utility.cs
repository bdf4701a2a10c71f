using UnityEngine;
using System.Collections;

public class Utility : MonoBehaviour {

	// One line of a talk: [Japanese, English], the speaker's face on TalkLeft (none: TalkCenter), and a tap to go on.
	// redMessage is said in red over it; isZukinTalk makes Zukin on the map talk along; waitTime holds taps back.
	public IEnumerator TalkWindow(string pictName, string[] message, string[] redMessage = null, bool isZukinTalk = false, int waitTime = 0, bool isCenter = false) {
		int lang = GetComponent<main>().Japanese ? 0 : 1;
		Transform win = transform.FindChild((pictName == string.Empty || isCenter) ? "UICameraPos/TalkCenter" : "UICameraPos/TalkLeft");
		win.gameObject.SetActive(true);
		if(pictName != string.Empty) {
			SetActiveInChildren(win.FindChild("Face"), new string[] { pictName });
		}
		win.FindChild("Message").GetComponent<TextMesh>().text = message[lang];
		GameObject red = win.FindChild("MessageRed").gameObject;
		red.SetActive(redMessage != null);
		if(redMessage != null) {
			red.GetComponent<TextMesh>().text = redMessage[lang];
		}
		Debug.Log("[" + (pictName == string.Empty ? "..." : pictName) + "] " + message[lang].Replace("\n", " "));

		Animator zukin = null;
		if(isZukinTalk) {
			zukin = transform.FindChild("Game/Map/Shop/1").GetComponent<Animator>();
			zukin.SetBool("Talk", true);
		}
		yield return new WaitForSeconds(waitTime);
		while(input.isTap) {
			yield return null;
		}
		while(!input.isTap) {
			yield return null;
		}
		if(zukin) {
			zukin.SetBool("Talk", false);
		}
		DestroyFolder(win.FindChild("Pict"));
		win.gameObject.SetActive(false);
	}

	// destroys the children of folder but those named in except
	public void DestroyFolder(Transform folder, string[] except = null) {
		foreach(Transform t in folder) {
			if(except == null || System.Array.IndexOf(except, t.name) < 0) {
				Destroy(t.gameObject);
			}
		}
	}

	// sets every child active or not; those named in except the other way
	public void SetActiveInChildren(Transform parent, string[] except, bool active = false) {
		foreach(Transform t in parent) {
			bool named = except != null && System.Array.IndexOf(except, t.name) >= 0;
			t.gameObject.SetActive(named ? !active : active);
		}
	}

	// enables every child's collider or not; those named in except the other way
	public void SetColliderInChildren(Transform parent, string[] except, bool enable) {
		foreach(Transform t in parent) {
			bool named = except != null && System.Array.IndexOf(except, t.name) >= 0;
			if(t.GetComponent<Collider2D>()) {
				t.GetComponent<Collider2D>().enabled = named ? !enable : enable;
			}
		}
	}

	// a popup (System/<name>) at parent; whoever owns parent clears it away
	public void PopupEffect(Transform parent, string name) {
		GameObject g = (GameObject)Instantiate(Resources.Load("System/" + name));
		Vector3 pos = g.transform.localPosition;
		g.transform.parent = parent;
		g.transform.localPosition = pos;
	}

	// isAchieve: the achievements' own up and down arrows
	public void ShowArrow(bool up, bool down, bool left, bool right, bool isAchieve = false) {
		Transform arrow = transform.FindChild("UICameraPos/UI/Arrow");
		arrow.gameObject.SetActive(true);
		HideArrow();
		arrow.FindChild(isAchieve ? "AchieveUp" : "Up").gameObject.SetActive(up);
		arrow.FindChild(isAchieve ? "AchieveDown" : "Down").gameObject.SetActive(down);
		arrow.FindChild("Left").gameObject.SetActive(left);
		arrow.FindChild("Right").gameObject.SetActive(right);
	}

	public void HideArrow() {
		SetActiveInChildren(transform.FindChild("UICameraPos/UI/Arrow"), null, false);
	}

	// the icon of the skill equipped in slotNo, in parent's folder of that number
	public void SetSkillIcon(Transform parent, int slotNo) {
		Transform slot = parent.FindChild(slotNo.ToString());
		DestroyFolder(slot);
		string skill = GetComponent<main>().EquipSkill[slotNo];
		if(skill == string.Empty) {
			return;
		}
		GameObject icon = (GameObject)Instantiate(transform.FindChild("ITEM/" + skill + "/Icon").gameObject);
		icon.transform.parent = slot;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localScale = Vector3.one;
	}

	// the item's details until a tap
	public IEnumerator ShowItemInfoProcess(GameObject item) {
		Transform itemList = transform.FindChild("ITEM");
		Transform infoPos = transform.FindChild("UICameraPos/UI/PurchasePos");
		GameObject info = (GameObject)Instantiate(item);
		itemList.gameObject.SetActive(false);
		infoPos.gameObject.SetActive(true);
		info.transform.parent = infoPos;
		info.transform.localPosition = Vector3.zero;
		info.GetComponent<Item>().SetFormat(LIST_TYPE.ITEM_INFO);
		while(input.isTap) {
			yield return null;
		}
		while(!input.isTap) {
			yield return null;
		}
		Destroy(info);
		infoPos.gameObject.SetActive(false);
		itemList.gameObject.SetActive(true);
	}

	// half the world's width and height that the camera sees (the map's camera keeps that far inside the field)
	public Vector2 GetWorldScreenSize(Camera cam) {
		Vector3 min = cam.ScreenToWorldPoint(Vector3.zero);
		Vector3 max = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		return new Vector2(max.x - min.x, max.y - min.y) * 0.5f;
	}
}
