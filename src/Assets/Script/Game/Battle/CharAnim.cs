/*
 * Handlers for a battle character's animation: they toggle the isAttack flag, pass FireShot to the
 * parent, start the background scroll on a win, show game over, and spawn or remove short-lived
 * effects. Several look up objects by path from the parent or grandparent, so the character must
 * sit two levels below the object that holds BG and Effect. Only CameraQuake caches a looked-up
 * component.
 */
using UnityEngine;
using System.Collections;

public class CharAnim : MonoBehaviour {

	int AttackNum;
	GameObject wave;
	[HideInInspector] public bool isAttack;
	string ActivateEffectName;

	GameCameraMap scrCam;

	void StartAttackAnim(){
		isAttack = true;
	}
	void EndAttackAnim(){
		isAttack = false;
	}

	void FireShot(){
		if( transform.parent ){
			transform.parent.gameObject.SendMessage("FireShot");
		}
	}

	/// <summary>
	/// Starts the BattleBG scroll under the grandparent, which leads either to the next battle or
	/// to the clear sequence.
	/// </summary>
	void Win(){
		transform.parent.parent.FindChild("BG").GetComponent<BattleBG>().StartScroll();
	}
	void GameOver(){
		GameObject effect = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/GameOver"));
		effect.name = "GameOver";
		effect.transform.parent = transform.root.FindChild("UICameraPos/UI/Game/Effect");
		effect.transform.localPosition = Vector3.zero;
		effect.transform.FindChild("GameOver").GetComponent<GameOver>().StartGameOver();
	}
	void EndExitMissionFailure(){
		transform.root.FindChild("Game/Map/MyChar").GetComponent<MapMyChar>().ExitMissionFailure = false;
	}

	/// <summary>
	/// Sets the resource name used by GenerateActivateEffect; an empty string turns that effect
	/// off.
	/// </summary>
	void SetActiveateEffectName( string resName ){
		ActivateEffectName = resName;
	}
	/// <summary>
	/// ドーン汗マーク
	/// MyCharPrefab -> 1(gameobject) -> AG_MyCharacterの
	/// </summary>
	void DamageEffect(){
		GameObject a = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/Damaged"));
		a.transform.parent = transform;
		// Placed slightly below the character and 0.1 in front of it on z.
		a.transform.localPosition = new Vector3(0.0f, -0.14f, -0.1f);


	}
	void GenerateActivateEffect(){
		if( ActivateEffectName != string.Empty ){
			GameObject activateObj = (GameObject)Instantiate(Resources.Load("Game/Battle/MyChar/" + ActivateEffectName));
			activateObj.transform.parent = transform;
			activateObj.transform.localPosition = Vector3.zero;
		}
	}

	void GenerateWave(){
		wave = (GameObject)Instantiate(Resources.Load("Game/Battle/MyChar/Wave"));
		// The prefab's local position is read before reparenting and applied again afterwards,
		// because setting the parent keeps the world position; HitGround does the same.
		Vector3 pos = wave.transform.localPosition;
		wave.transform.parent = transform;
		wave.transform.localPosition = pos;
	}
	/// <summary>
	/// Only the latest wave is tracked, so if GenerateWave runs twice the earlier wave is no longer
	/// referenced.
	/// </summary>
	void DestroyWave(){
		if( wave ){
			Destroy(wave);
		}
	}

	void CameraQuake(){
		if( !scrCam ){
			scrCam = transform.root.FindChild("GameCameraPos").GetComponent<GameCameraMap>();
		}
		scrCam.Quake();
	}

	/// <summary>
	/// 作ってるけど剣の刺さってきた方の砂じゃないので目立たせるとかえって不自然ださいかも
	/// </summary>
	void GenerateHitGround(){
		StartCoroutine(HitGround());
	}
	/// <summary>
	/// hit ground effect 
	/// </summary>
	IEnumerator HitGround(){
		GameObject splash = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/KiraSplash"));
		Vector3 effectPos = splash.transform.localPosition;
		splash.transform.parent = transform;
		splash.transform.localPosition = effectPos;
		transform.root.GetComponent<resource>().SetParticleTexture(splash, 5);
		// The splash is destroyed after 2 seconds.
		yield return new WaitForSeconds(2.0f);
		Destroy(splash);
	}

	void GenerateAbsorb(){
		StartCoroutine(AbsorbProcess());
	}
	IEnumerator AbsorbProcess(){
		// Spawns four absorb effects 0.3 seconds apart under the grandparent's Effect object, each
		// shifted by up to 0.04 in x and y, with z set to 0.
		for( int i = 0; i < 4; i++ ){
			GameObject absorbObj = (GameObject)Instantiate( Resources.Load("Game/Battle/MyChar/Absorb") );
			absorbObj.transform.parent = transform.parent.parent.FindChild("Effect");
			// ランダム左右ぶれ
			absorbObj.transform.localPosition += new Vector3(Random.Range(-0.04f, 0.04f), Random.Range(-0.04f, 0.04f), 0);
			Vector3 localPos = absorbObj.transform.localPosition;
			localPos.z = 0;
			absorbObj.transform.localPosition = localPos;
			yield return new WaitForSeconds(0.3f);
		}
	}
}
