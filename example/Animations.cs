// The engine's part that plays the scene's animations. No clip is drawn here, but each clip that the game starts
// (a trigger, bool or integer that it sets on an Animator, or a legacy Animation that it plays) sends the events
// that it would send, to its own object, a clip's time later: the battle, its end, the result and game over wait on them.
using System.Collections.Generic;
using UnityEngine;

public class Animations : MonoBehaviour
{
	class Clip
	{
		public GameObject to;
		public string message;
		public float at;
	}

	readonly List<Clip> playing = new List<Clip>();
	// the bools, integers and plays seen on, so that each starts its clip once
	readonly HashSet<string> on = new HashSet<string>();
	float now;

	void Play(GameObject to, string message, float after)
	{
		playing.Add(new Clip { to = to, message = message, at = now + after });
	}

	// A trigger the game set: the clip takes it.
	static bool Fired(Animator a, string trigger)
	{
		if (!a.GetBool(trigger)) return false;
		a.SetBool(trigger, false);
		return true;
	}

	// A bool, integer or play that turned on since the last frame.
	bool Began(Object o, string what, bool now)
	{
		string key = o.GetInstanceID() + what;
		if (now) return on.Add(key);
		on.Remove(key);
		return false;
	}

	void LateUpdate()
	{
		now += Time.deltaTime;
		Transform root = transform;
		Animator me = root.FindChild("Game/Battle/MyChar/1").GetComponent<Animator>();
		if (Fired(me, "Fire")) {
			me.SendMessage("FireShot");
			me.Play("MyCharAttack" + me.GetInteger("Attack") + "End");
		}
		if (Began(me, "Win", me.GetInteger("Win") != 0)) Play(me.gameObject, "Win", 1);
		// a deadly hit leads into the Dead clip, also when Dead is still on from a death that a revival undid
		bool critical = Fired(me, "DamageCritical");
		if (Began(me, "Dead", me.GetBool("Dead")) || critical && me.GetBool("Dead")) Play(me.gameObject, "GameOver", 1);
		Animator map = root.FindChild("Game/Map/MyChar/1").GetComponent<Animator>();
		if (Fired(map, "KickOut")) Play(map.gameObject, "EndExitMissionFailure", 1);
		foreach (Transform e in root.FindChild("Game/Battle/Enemy")) {
			EnemyBase eb = e.GetComponent<EnemyBase>();
			Animator a = e.FindChild("1").GetComponent<Animator>();
			if (!eb) continue;
			if (Fired(a, eb.AttackAnim) || eb is BossBase && Fired(a, ((BossBase)eb).SpecialAttackAnim)) Play(a.gameObject, "SendFire", 0.3f);
			if (Began(a, "Dead", a.GetBool("Dead"))) Play(a.gameObject, "SendDestroyMessageToBattle", 0.5f);
		}
		foreach (Transform s in root.FindChild("Game/Battle/Weapon")) {
			Transform one = s.FindChild("1");
			if (!one || !s.gameObject.activeSelf) continue;
			if (Began(one, "Shot", true)) {
				if (one.GetComponent<Needle>()) Play(one.gameObject, "SetFireFlag", 0.2f);
				if (one.GetComponent<TargetWarpShot>()) {
					Play(one.gameObject, one.GetComponent<TutorialTornado>() ? "SendDamageForAnime" : "SendDamage", 0.3f);
					Play(one.gameObject, "DestroyParent", 0.5f);
				}
			}
			Animator a = one.GetComponent<Animator>();
			if (a && Began(a, "Hit", a.GetBool("Hit"))) Play(one.gameObject, "DestroyParent", 0.2f);
		}
		foreach (Transform p in root.FindChild("Game/Puzzle/Pieces")) {
			Animator a = p.GetComponent<Animator>();
			bool gone = false;
			for (int i = 0; i < 6; i++) gone |= a.GetBool("Disappear" + i);
			a.Play(gone ? "PieceDisappear" : "Piece");
		}
		foreach (Transform fx in root.FindChild("UICameraPos/UI/Game/Effect")) {
			Transform over = fx.FindChild("GameOver");
			if (over && over.GetComponent<GameOver>() && Began(over, "Play", over.GetComponent<Animation>().played != null)) Play(over.gameObject, "FinishGameOverAnim", 2.5f);
			Transform one = fx.FindChild("1");
			Animation drop = one ? one.GetComponent<Animation>() : null;
			if (drop && one.GetComponent<DropItem>()) {
				if (Began(drop, "DropItem", drop.played == "DropItem")) Play(one.gameObject, "Arrived", drop["DropItem"].length);
				if (Began(drop, "DropItemGet", drop.played == "DropItemGet")) Play(one.gameObject, "DestroyParent", drop["DropItemGet"].length);
			}
			Transform flying = fx.GetComponent<FlyingPiece>() ? fx : one && one.GetComponent<FlyingPiece>() ? one : null;
			if (flying && fx.gameObject.activeSelf && Began(flying, "isArrived", flying.GetComponent<Animator>().GetBool("isArrived")))
				Play(flying.gameObject, flying == fx ? "DestroyAnim" : "DestroyParentAnim", 0.5f);
		}
		foreach (Clip c in playing.ToArray()) {
			if (!c.to) playing.Remove(c);
			else if (c.at <= now && c.to.activeInHierarchy) {
				playing.Remove(c);
				c.to.SendMessage(c.message);
			}
		}
	}
}
