using UnityEngine;
public class input : MonoBehaviour
{
	public LayerMask UILayer;
	public LayerMask GameLayer;
	public LayerMask PuzzleLayer;
	
	[HideInInspector] public static bool isNoInput;				// Checks for no input
	[HideInInspector] public static bool isTap;					// Checks for tap input
	[HideInInspector] public static bool isSwipe;				// Checks for swipe input
	[HideInInspector] public static bool isHold;				// Checks for hold input
	[HideInInspector] public static bool isLongPress;			// Checks for long press input
	[HideInInspector] public static bool isPress;				// Checks for press input
	
	[HideInInspector] public static RaycastHit2D FirstHit;		// First RaycastHit2D detection
	[HideInInspector] public static RaycastHit2D CurrentHit;	// Current RaycastHit2D detection
	[HideInInspector] public static RaycastHit2D FirstHitGame;	// First RaycastHit2D detection for GameCam
	[HideInInspector] public static RaycastHit2D FirstHitPuzzle;	// First RaycastHit2D detection for PuzzleCam
	[HideInInspector] public static Vector2 CurrentPos;			// Current pos on screen
	
	[HideInInspector] public static Vector2 SwipeDelta;			// Swipe vector2 delta on input
	[HideInInspector] public static Vector2 SwipeDeltaGameCam;	// Swipe vector2 delta on input for GameCam
	[HideInInspector] public static Vector2 SwipeDeltaPuzzleCam;	// Swipe vector2 delta on input for PuzzleCam
	[HideInInspector] public static Vector2 StartPos;				// Start position of input
	private Vector2 PreviousPos;								// Previous pos on screen
	private bool alreadySwipe;									// Check if already swiping
	private Camera cam;											// Camera for UI
	private Camera gameCam;										// Camera for Game
	private Camera puzzleCam;										// Camera for Puzzle
	private float longPressTime;								// timer for long press
	public float LongPress = 0.5f;
	
	// Init variables
	private void Awake()
	{
		// These child paths must exist under the root.
		cam = transform.root.FindChild("UICameraPos/UICamera").camera;
		gameCam = transform.root.FindChild("GameCameraPos/GameCamera").camera;
		puzzleCam = transform.root.FindChild("PuzzleCameraPos/PuzzleCamera").camera;
	}
	
	// Update
	private void Update()
	{
		// Init the toggle
		isNoInput = true;
		// Only these flags reset each frame; isPress and isLongPress persist until release.
		isTap = false;
		isSwipe = false;
		isHold = false;
		
		// Detect press on mouse or touch
		if (Input.GetMouseButtonDown(0) || Input.touchCount >= 1 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			// Touch positions are also read from Input.mousePosition, which Unity fills from the
			// first touch.
			CurrentPos = Input.mousePosition;
			// Matching PreviousPos here gives a zero delta, since the press frame also enters the
			// held branch below.
			PreviousPos = CurrentPos;
			StartPos = CurrentPos;
			isPress = true;
			
			// Detect whether object was clicked on
			FirstHit = GetHitCollider(CurrentPos, cam, UILayer);
			FirstHitGame = GetHitCollider(CurrentPos, gameCam, GameLayer);
			FirstHitPuzzle = GetHitCollider(CurrentPos, puzzleCam, PuzzleLayer);
			CurrentHit = FirstHit;
		}
		
		// Detect held mouse button or moving/stationary touch
		if (Input.GetMouseButton(0) || Input.touchCount >= 1 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary))
		{
			// Record movement vector
			PreviousPos = CurrentPos;
			CurrentPos = Input.mousePosition;
			// Each delta is in its own camera's world units, so the three values differ for the
			// same movement.
			SwipeDelta = cam.ScreenToWorldPoint(CurrentPos) - cam.ScreenToWorldPoint(PreviousPos);
			SwipeDeltaGameCam = gameCam.ScreenToWorldPoint(CurrentPos) - gameCam.ScreenToWorldPoint(PreviousPos);
			SwipeDeltaPuzzleCam = puzzleCam.ScreenToWorldPoint(CurrentPos) - puzzleCam.ScreenToWorldPoint(PreviousPos);
			
			// Record distance from the start
			float distance = Vector2.Distance(CurrentPos, StartPos);
			
			// If the cursor has stayed still
			if (distance < 16 && !alreadySwipe)
			{
				// Record press
				isHold = true;
				// Time accumulates only while within 16 pixels of the start and before any swipe;
				// it resets only on release.
				longPressTime += Time.deltaTime;
				if (longPressTime >= LongPress)
				{
					isLongPress = true;
				}
			}
			else
			{
				// Record swipe
				isSwipe = true;
				// This latches for the rest of the gesture, so moving back near the start never
				// becomes a hold again.
				alreadySwipe = true;
			}
			
			// Record input
			isNoInput = false;
			CurrentHit = GetHitCollider(CurrentPos,cam,UILayer);
		}
		
		// And on mouse events/touch cancelled or ended
		if (Input.GetMouseButtonUp(0) || Input.touchCount >= 1 && (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended))
		{
			CurrentPos = Input.mousePosition;
			
			// If we are not swiping then we must be tapping
			if (!alreadySwipe)
			{
				isTap = true;
			}
			
			alreadySwipe = false;
			
			isNoInput = false;
			isLongPress = false;
			longPressTime = 0;
			isPress = false;
		}
		
		// If nothing is done with input
		if (isNoInput)
		{
			// Decay runs only on frames without input, since the release frame sets isNoInput
			// false. At 0.8 per frame, ten frames leave about 0.107 of the delta.
			DecaySwipe();
		}
	}
	
	// Update late
	private void LateUpdate()
	{
		// Check for raycast hit 2d and no input then reset the collision
		if (isNoInput && FirstHit)
		{
			// This clears only CurrentHit; the first hits keep their values until the next press.
			ResetCollision(FirstHit);
		}
	}
	
	public void ResetCollision(RaycastHit2D hit)
	{
		CurrentHit = new RaycastHit2D();
	}
	
	// Tween off
	private void DecaySwipe()
	{
		// Exponentially decay movement
		SwipeDelta *= 0.8f;
		if (Vector2.Distance(SwipeDelta, Vector2.zero) < 0.0001f)
		{
			SwipeDelta = Vector2.zero;
		}
		SwipeDeltaGameCam *= 0.8f;
		if (Vector2.Distance(SwipeDeltaGameCam, Vector2.zero) < 0.0001f)
		{
			SwipeDeltaGameCam = Vector2.zero;
		}
		SwipeDeltaPuzzleCam *= 0.8f;
		if (Vector2.Distance(SwipeDeltaPuzzleCam, Vector2.zero) < 0.0001f)
		{
			SwipeDeltaPuzzleCam = Vector2.zero;
		}
	}
	
	// Get the RaycastHit2D of the detected object with the input delta
	private RaycastHit2D GetHitCollider(Vector2 pos, Camera collCam, LayerMask mask)
	{
		Vector2 rayPos = collCam.ScreenToWorldPoint(pos);
		
		// Check for collider existence
		Collider2D coll = Physics2D.OverlapPoint(rayPos, mask);
		if (coll)
		{
			// get RaycastHit information
			RaycastHit2D hit = Physics2D.Raycast(rayPos, -Vector2.up, 1, mask);
			if (hit)
			{
				return hit;
			}
		}
		
		return new RaycastHit2D();
	}
}
