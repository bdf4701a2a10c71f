/*
 * After StartAwa is called, spawns a bubble every 0.3 s with no end, placed under this transform
 * at a random x and a y below the view. A roll from 0 to 999 picks the prefab and type, and high
 * rolls also spawn a Lemon or Rime. The chosen type is handed to the Awa component on the clone's
 * child "1".
 */
using UnityEngine;
using System.Collections;

public class AwaGenerator : MonoBehaviour {

	public void StartAwa () {
		StartCoroutine(AwaProcess());
	}
	
	IEnumerator AwaProcess () {
		while(true){
			GenerateAwa(new Vector3(Random.Range(-0.9f, 0.9f), Random.Range(-1.5f, -1.8f), 0f));
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	void GenerateAwa (Vector3 pos) {
		string awaObj = "Awa";
		int getChance = Random.Range(0, 1000);
		int AwaType = 0;
		// Special bubbles appear only when the icon ad check passes: rolls 995–999 give candy (5
		// in 1000) and 980–994 give coin (15 in 1000).
		if(transform.root.FindChild("UICameraPos/AdStir").GetComponent<GMAdStir>().isSuccessShowIconAd()){
			if(getChance > 994){
				awaObj = "AwaCandy";
				AwaType = 2;
				pos.z = 1.5f;
			}else if(getChance > 979){
				awaObj = "AwaCoin";
				AwaType = 1;
				pos.z = 1.5f;
			}
		}
		// Independent of the ad check, so with the check passing every candy roll also spawns a
		// Lemon or Rime.
		if(getChance > 990){
			GenerateLemonRime(getChance);
		}
		GameObject newAwa = (GameObject)Instantiate(Resources.Load("Menu/" + awaObj));
		newAwa.transform.parent = transform;
		newAwa.transform.localPosition = pos;
		// The same random factor is used for x and y so the bubble stays round.
		float rand = Random.Range(1f, 2f);
		newAwa.transform.localScale = new Vector3(rand, rand, 1f);
		newAwa.transform.FindChild("1").GetComponent<Awa>().AwaType = AwaType;
	}
	
	void GenerateLemonRime (int score) {
		string objname = "Lemon";
		float randx = 1.8f;
		if(Random.Range(0, 100) < 50){
			objname = "Rime";
		}
		// The roll's parity picks the side: even places it at x = -1.8, odd at 1.8. The prefab's
		// own z is read before reparenting and kept.
		if(score % 2 == 0){
			randx = -randx;
		}
		GameObject obj = (GameObject)Instantiate(Resources.Load("Menu/" + objname));
		float zpos = obj.transform.localPosition.z;
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(randx, Random.Range(-0.5f, 1f), zpos);
	}
}
