/*
 * Shows a number as a row of digit sprites under a given parent. Each digit is revealed after a
 * growing delay, and the whole popup is destroyed one second after the last digit.
 */
using UnityEngine;
using System.Collections;

public class PopupNum : MonoBehaviour {
    public void SetupPopupNum(GameObject parent, int num, int type) {
		// Local x and y are reset to zero under the parent, but the earlier world z is kept as the
		// local z.
		float z = transform.position.z;
        transform.parent = parent.transform;
        
        transform.localPosition = new Vector3(0, 0, z);
        StartCoroutine(PopupNumProcess(num));
    }
    IEnumerator PopupNumProcess(int num) {
      	GameObject g;
		bool isHeal = false;
      	// A negative number is drawn as its absolute value using the green material.
      	if(num < 0) {
      		num = -num;
      		isHeal = true;
      	}
        string str = num.ToString();
        int leng = str.Length; 
        for(int i = 0; i < leng; i++) {
            
                g = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/PopupNumParts"));
                g.name = i.ToString();
                g.transform.parent = transform;
                // Digits sit 0.08 apart and are centred, so three digits land at -0.08, 0 and
                // 0.08.
                g.transform.localPosition = new Vector3(i*0.08f-(leng-1)*0.08f*0.5f, 0, 0);
                g.transform.localScale = Vector3.one;
                
                // Each character of the decimal string picks its sprite from NumberSprite by digit
                // value.
                int n = System.Convert.ToInt32(str.Substring(i, 1));
                Transform child = g.transform.FindChild("1");
                child.GetComponent<SpriteRenderer>().sprite = transform.root.GetComponent<resource>().NumberSprite[n];
                if(isHeal) {
	                child.GetComponent<SpriteRenderer>().material = transform.root.GetComponent<resource>().GreenColorMaterial;
                }
                child.GetComponent<Animation>().Play();
                // The delay grows per digit, so three digits wait 0.02, 0.04 and 0.06 s.
                yield return new WaitForSeconds((i+1)*0.02f);
        }
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
