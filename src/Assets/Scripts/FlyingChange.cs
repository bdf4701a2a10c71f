/*
 * Adds no members, so it behaves exactly like its base piece.
 */
using UnityEngine;
public class FlyingChange : FlyingPiece {
	
}
