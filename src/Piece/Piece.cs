/*
 * Drives one tile on the puzzle grid, whose cells are stored row-major with six per row. The tile
 * is placed from grid indices, can be dragged one cell to swap with a neighbour, eases itself and
 * the displaced neighbour into place, drops in with an accelerating fall, and plays a disappear
 * animation that launches a flying effect. Update runs these motions each frame, but only in the
 * puzzle scene. The shared state lives on Puzzle: lockPieceName lets one tile be dragged at a
 * time, PieceList records each tile's code once it settles, and TotalDisappearFinished counts
 * completed disappear animations.
 */
using UnityEngine;
using System.Collections;

public class Piece : MonoBehaviour
{
    /// <summary>
    /// Neighbours recorded when a drag begins: 0 above, 1 below, 2 left, 3 right, each one cell
    /// (0.2 units) from StartPos. Entries that test false are skipped wherever they are used.
    /// </summary>
    GameObject[] ChangePiece = new GameObject[4]; 
    bool isMovePiece;
    bool isSnapPiece;

    [HideInInspector]
    public int Code;
    [HideInInspector]
    public int PieceListX;
    [HideInInspector]
    public int PieceListY;
    [HideInInspector]
    public int isTutorialStep = -1;

    /// <summary>
    /// Bounds on the dragged tile's position. They default to one cell each way from StartPos, and
    /// a tutorial step can override them.
    /// </summary>
    float LimitLeft;
    float LimitRight;
    float LimitTop;
    float LimitBottom;

    /// <summary>
    /// The axis the current drag has committed to. While one is set, the other axis branch in
    /// TouchMove is skipped until the drag returns to its start or ends.
    /// </summary>
    bool lockAxisX;
    bool lockAxisY;

    /// <summary>
    /// Set on both tiles of a swap, so each reports FinishPieceMove once, when its snap settles.
    /// </summary>
    private bool isSendFinishedChangeMessage;

    private bool isFallPiece;
    private float FallSpeed;

    private Puzzle scrPzl;

    private Camera puzzleCam;

    [HideInInspector]
    public Vector2 StartPos;
    /// <summary>
    /// Target for snap easing and the fall's landing height. Its z is carried over so easing never
    /// changes depth.
    /// </summary>
    Vector3 DestPos;
    public void SetupPiece()
    {
        SetupPiece(PieceListX, PieceListY, Code);
    }
    public void SetupPiece(int x, int y, int code)
    {
        Code = code;

        PieceListX = x;
        PieceListY = y;

        Vector3 pos = transform.localPosition;
        // Cells are 0.2 apart starting at -0.5, so for example x = 3 gives a local x of 0.1.
        pos.x = x * 0.2f - 0.5f;
        pos.y = y * 0.2f - 0.5f;
        pos.z = 0;
        transform.localPosition = pos;


        // StartPos is the parent's world position plus the local offset. The drag limits and swap
        // thresholds are measured from it.
        StartPos = transform.parent.position + transform.localPosition;

        LimitLeft = StartPos.x - 0.2f;
        LimitRight = StartPos.x + 0.2f;
        LimitTop = StartPos.y + 0.2f;
        LimitBottom = StartPos.y - 0.2f;

        // A tutorial step replaces the limits with its Vector4: x is left, y is right, z is top, w
        // is bottom.
        if (isTutorialStep != -1)
        {
            Tutorial scrTutorial = transform.root.FindChild("Game").GetComponent<Tutorial>();
            LimitLeft = scrTutorial.PieceLimit[isTutorialStep].x;
            LimitRight = scrTutorial.PieceLimit[isTutorialStep].y;
            LimitTop = scrTutorial.PieceLimit[isTutorialStep].z;
            LimitBottom = scrTutorial.PieceLimit[isTutorialStep].w;
        }

        if (!scrPzl)
            scrPzl = transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
        if (!puzzleCam)
            puzzleCam = transform.root.FindChild("PuzzleCameraPos/PuzzleCamera").camera;

        // Codes 6 and 7 share the first special sprite. Any other code indexes PieceSprite
        // directly.
        if (Code == 6 || Code == 7)
        {
            GetComponent<SpriteRenderer>().sprite = scrPzl.PieceSpecial[0];
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = scrPzl.PieceSprite[code];
        }
    }
    void Update()
    {
        if (main.Scene != SCENE_ID.PUZZLE)
            return;

        if (!scrPzl.lockPieceMove)
            TouchMove();
        if (isSnapPiece)
            SnapMove();
        if (isFallPiece)
            FallMove();
    }

    void TouchMove()
    {
        Vector3 pos = transform.position;

        // Dragging applies only while the swipe or hold began on this tile's own BoxCollider2D.
        if ((input.isSwipe || input.isHold) && input.FirstHitPuzzle && input.FirstHitPuzzle.collider.GetInstanceID() == GetComponent<BoxCollider2D>().GetInstanceID())
        {
            //lock other pieces when move a piece
            if (scrPzl.lockPieceName != null && scrPzl.lockPieceName != string.Empty && scrPzl.lockPieceName != transform.name)
            {
                Debug.Log("different lock:" + scrPzl.lockPieceName + " this:" + transform.name);
                return;
            }

            // On the first drag frame, setup is re-run to refresh StartPos and the limits from the
            // current indices. The tile's z goes to -0.1 while its neighbours stay at 0, the four
            // neighbours are recorded, the lock is claimed and every piece collider is disabled.
            if (!isMovePiece)
            {
                SetupPiece();
                pos = transform.localPosition;
                pos.z = -0.1f;
                transform.localPosition = pos;

                isSnapPiece = false;
				
                ChangePiece[0] = scrPzl.GetPiece(new Vector2(StartPos.x, StartPos.y + 0.2f));
                ChangePiece[1] = scrPzl.GetPiece(new Vector2(StartPos.x, StartPos.y - 0.2f));
                ChangePiece[2] = scrPzl.GetPiece(new Vector2(StartPos.x - 0.2f, StartPos.y));
                ChangePiece[3] = scrPzl.GetPiece(new Vector2(StartPos.x + 0.2f, StartPos.y));

                isMovePiece = true;

                scrPzl.lockPieceName = transform.name;
                scrPzl.SetAllPieceCollider(false);
            }
            else
            {
                Vector3 mPos = puzzleCam.ScreenToWorldPoint(input.CurrentPos);
                pos.x = mPos.x;
                pos.y = mPos.y;

                if (pos.x > 0.5f)
                    pos.x = 0.5f;
                if (pos.x < -0.5f)
                    pos.x = -0.5f;

                // Vertical board clamp: a y above 0.42 is set to 0.3 plus the parent's y, and a y
                // below -0.38 is set to -0.5 plus the parent's y.
                float parentPosY = transform.parent.position.y;
                if (pos.y > 0.42f)
                    pos.y = 0.3f + parentPosY;
                if (pos.y < -0.38f)
                    pos.y = -0.5f + parentPosY;


                if (pos.x > LimitRight)
                    pos.x = LimitRight;
                if (pos.x < LimitLeft)
                    pos.x = LimitLeft;

                if (pos.y > LimitTop)
                    pos.y = LimitTop;
                if (pos.y < LimitBottom)
                    pos.y = LimitBottom;

                Vector3 tmpPos;
                // Moving more than 0.06 on x, unless the drag is already locked to y, pins y and
                // commits to horizontal. The neighbour mirrors the move: with StartPos.x at 0.1,
                // LimitRight at 0.3 and pos.x at 0.2, the right neighbour goes to 0.3 - 0.1 = 0.2.
                if (Mathf.Abs(StartPos.x - pos.x) > 0.06f && !lockAxisY)
                {
                    pos.y = StartPos.y;
                    lockAxisX = true;

                    if (pos.x > StartPos.x && ChangePiece[3])
                    {
                        tmpPos = ChangePiece[3].transform.position;
                        tmpPos.x = LimitRight - (pos.x - StartPos.x);
                        ChangePiece[3].transform.position = tmpPos;
                    }
                    else if (ChangePiece[2])
                    {
                        tmpPos = ChangePiece[2].transform.position;
                        tmpPos.x = LimitLeft - (pos.x - StartPos.x);
                        ChangePiece[2].transform.position = tmpPos;
                    }
                    else
                    {
                        // No neighbour is on hand, so the target goes back to the start and both
                        // axis locks clear.
                        pos = StartPos;
                        lockAxisX = false;
                        lockAxisY = false;
                    }
                }
                else if (Mathf.Abs(StartPos.y - pos.y) > 0.06f && !lockAxisX)
                {
                    pos.x = StartPos.x;
                    lockAxisY = true;

                    if (pos.y > StartPos.y && ChangePiece[0])
                    {
                        tmpPos = ChangePiece[0].transform.position;
                        tmpPos.y = LimitTop - (pos.y - StartPos.y);
                        ChangePiece[0].transform.position = tmpPos;
                    }
                    else if (ChangePiece[1])
                    {
                        tmpPos = ChangePiece[1].transform.position;
                        tmpPos.y = LimitBottom - (pos.y - StartPos.y);
                        ChangePiece[1].transform.position = tmpPos;
                    }
                    else
                    {
                        pos = StartPos;
                        lockAxisX = false;
                        lockAxisY = false;
                    }
                }
                else
                {
                    // Inside the 0.06 dead zone, the tile targets its start and the neighbours are
                    // sent home, so the player can change axis.
                    pos = StartPos;
                    lockAxisX = false;
                    lockAxisY = false;
                    ResetAroundPiece();
                }

                // Eases 40% of the remaining distance toward DestPos each frame, keeping the
                // current z.
                float z = transform.position.z;
                DestPos = pos;
                pos = transform.position;
                pos += (DestPos - pos) * 0.4f;
                pos.z = z;
                transform.position = pos;
            }
        }
        else
        {
            // On release, z returns to 0 and the neighbours go home. A swap happens only if the
            // drag passed 0.14, 70% of a cell, along the locked axis.
            if (isMovePiece)
            {
                pos = transform.localPosition;
                pos.z = 0;
                transform.localPosition = pos;
			
                isMovePiece = false;

                ResetAroundPiece();

                scrPzl.isPieceMoved = true;
                if (lockAxisX && pos.x > StartPos.x + 0.14f)
                {
                    // The neighbour must be handled first. SetChangePiece snaps it to this tile's
                    // StartPos, which still holds the old cell, and the second call then
                    // overwrites this tile's StartPos with its new cell.
                    SetChangePiece(ChangePiece[3], PieceListX, PieceListY);
                    SetChangePiece(gameObject, PieceListX + 1, PieceListY);
                }
                else if (lockAxisX && pos.x < StartPos.x - 0.14f)
                {
                    SetChangePiece(ChangePiece[2], PieceListX, PieceListY);
                    SetChangePiece(gameObject, PieceListX - 1, PieceListY);
                }
                else if (lockAxisY && pos.y > StartPos.y + 0.14f - transform.parent.position.y)
                {
                    SetChangePiece(ChangePiece[0], PieceListX, PieceListY);
                    SetChangePiece(gameObject, PieceListX, PieceListY + 1);
                }
                else if (lockAxisY && pos.y < StartPos.y - 0.14f - transform.parent.position.y)
                {
                    SetChangePiece(ChangePiece[1], PieceListX, PieceListY);
                    SetChangePiece(gameObject, PieceListX, PieceListY - 1);
                }
                else
                {
                    // Too short a drag snaps back, and isPieceMoved is cleared so no swap is
                    // processed.
                    StartSnap(StartPos.x, StartPos.y);
                    scrPzl.isPieceMoved = false;
                }
                lockAxisX = false;
                lockAxisY = false;

                // Forced on even when StartSnap found the tile already in place. This makes
                // SnapMove run once, so it releases the lock and re-enables the colliders.
                isSnapPiece = true;
            }
        }
    }
    /// <summary>
    /// Sends each recorded neighbour back toward its own StartPos.
    /// </summary>
    void ResetAroundPiece()
    {
        for (int i = 0; i < 4; i++)
        {
            if (ChangePiece[i])
            {
                Vector2 pos = ChangePiece[i].GetComponent<Piece>().StartPos;
                ChangePiece[i].GetComponent<Piece>().StartSnap(pos.x, pos.y);
            }
        }
		
    }

    /// <summary>
    /// Moves g to the given grid indices and snaps it to this tile's current StartPos. A missing
    /// neighbour is ignored.
    /// </summary>
    void SetChangePiece(GameObject g, int destX, int destY)
    {
        if (!g)
            return;
        Piece scrPiece = g.GetComponent<Piece>();
        scrPiece.PieceListX = destX;
        scrPiece.PieceListY = destY;
        scrPiece.StartPos = scrPzl.GetPiecePosition(destX, destY, transform.parent);
        scrPiece.StartSnap(StartPos.x, StartPos.y);
        scrPiece.isSendFinishedChangeMessage = true;
    }

    /// <summary>
    /// Keeps the current z in the target. If the tile is already within 0.001 in x and y, no snap
    /// starts.
    /// </summary>
    void StartSnap(float x, float y)
    {
        Vector3 pos;
        pos.x = x;
        pos.y = y;
        pos.z = DestPos.z;
        DestPos = pos;

        if (Vector2.Distance(transform.position, DestPos) < 0.001f)
            return;

        isSnapPiece = true;
    }
    /// <summary>
    /// Halves the gap each frame: a 0.2 gap drops below 0.001 after 8 frames, because 0.2 / 2^8 ≈
    /// 0.0008. On arrival the position is exact, the drag lock is released if this tile holds it,
    /// and the tile's code is written to PieceList.
    /// </summary>
    void SnapMove()
    {
        Vector3 pos = transform.position;
        float z = pos.z;
        pos += (DestPos - pos) * 0.5f;
        pos.z = z;
        transform.position = pos;

        if (Vector2.Distance(pos, DestPos) < 0.001f)
        {
            pos = DestPos;
            pos.z = z;
            transform.position = pos;

            isSnapPiece = false;

            if (scrPzl.lockPieceName == transform.name)
            {
                scrPzl.SetAllPieceCollider(true);
                scrPzl.lockPieceName = null;
            }
            int index = PieceListY * 6 + PieceListX;
            scrPzl.PieceList[index] = Code;

            if (isSendFinishedChangeMessage)
            {
                transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>().FinishPieceMove(gameObject);
                isSendFinishedChangeMessage = false;
            }
        }
    }

    public void StartFall(int destX, int destY, int code)
    {
        StartFall(transform.position, destX, destY, code);
    }

    /// <summary>
    /// Setup runs at the destination indices, which sets the sprite and the grid position, and then
    /// the tile is moved to startPos. x never changes during the fall, so only DestPos.y matters.
    /// </summary>
    public void StartFall(Vector3 startPos, int destX, int destY, int code)
    {
        SetupPiece(destX, destY, code);

        transform.position = startPos;
        DestPos = scrPzl.GetPiecePosition(destX, destY, transform.parent);
        DestPos.z = transform.position.z;

        //reset animation
        for (int i = 0; i < scrPzl.PieceSprite.Length; i++)
        {
            GetComponent<Animator>().SetBool("Disappear" + i, false);
        }

        FallSpeed = -0.01f;

        isFallPiece = true;
    }
    /// <summary>
    /// The speed grows by 0.002 each frame, so the steps are 0.01, 0.012, 0.014 and so on. The tile
    /// lands when it reaches or passes DestPos.y, and its code is then recorded in PieceList.
    /// </summary>
    void FallMove()
    {
        Vector3 pos = transform.position;
        pos.y += FallSpeed;
        transform.position = pos;
        FallSpeed -= 0.002f;
        if (pos.y <= DestPos.y)
        {
            pos.y = DestPos.y;
            transform.position = pos;

            int index = PieceListY * 6 + PieceListX;
            scrPzl.PieceList[index] = Code;

            isFallPiece = false;
        }

    }

    /// <summary>
    /// Records the new code at once, before the Change animation plays, and swaps the sprite with
    /// the same rule as SetupPiece.
    /// </summary>
    public void ReplacePiece(int toCode)
    {
        Code = toCode;
        int index = PieceListY * 6 + PieceListX;
        scrPzl.PieceList[index] = Code;

        GetComponent<Animator>().SetTrigger("Change");
        if (toCode == 6 || toCode == 7)
        {
            GetComponent<SpriteRenderer>().sprite = scrPzl.PieceSpecial[0];
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = scrPzl.PieceSprite[toCode];
        }
    }

    public void Disappear(FlyingData fd)
    {
        StartCoroutine(WaitForDisappear(fd));
    }

    /// <summary>
    /// Codes 0 to 5 pick their own Disappear flag and flying prefab. Codes 6 and 7 reuse Disappear4
    /// and FlyingChange.
    /// </summary>
    IEnumerator WaitForDisappear(FlyingData fd)
    {
        string[] prefabName = new string[]{
					"FlyingAttack", "FlyingWide", "FlyingSkill", "FlyingLife", "FlyingCoin", "FlyingExp", 
			};

        Animator anim = GetComponent<Animator>();
        string resName = string.Empty;
        if (Code <= 5)
        {
            anim.SetBool("Disappear" + Code, true);
            resName = prefabName[Code];
        }
        else if (Code == 6 || Code == 7)
        {
            anim.SetBool("Disappear4", true);
            resName = "FlyingChange";
        }
				
        Transform EffectParent = transform.root.FindChild("UICameraPos/UI/Game/Effect");
        GameObject g;
        // An inactive effect named with the "(idle)" suffix is reused before a new one is loaded
        // from Resources. Renaming it drops the suffix, so an effect already in flight is not
        // picked again.
        if (EffectParent.FindChild(resName + "(idle)"))
        {
            g = EffectParent.FindChild(resName + "(idle)").gameObject;
            g.SetActive(true);
        }
        else
        {
            g = Instantiate(Resources.Load("Game/Puzzle/" + resName)) as GameObject;
            g.transform.parent = EffectParent;
        }
        g.name = resName;
        // The flying effect starts from this tile's position and carries fd's combo, total and
        // code.
        g.SendMessage("StartFlying", new FlyingData(transform.position, fd.Combo, fd.TotalDissappearPiece, fd.Code, 0));

        // Polls once a frame until the base layer reaches the PieceDisappear state, and only then
        // counts this tile as finished.
        while (true)
        {
            AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
            if (state.nameHash == Animator.StringToHash("Base Layer.PieceDisappear"))
            {
                break;
            }
            yield return 0;
        }

        EndDisappearAnime();
    }


    void EndDisappearAnime()
    {
        scrPzl.TotalDisappearFinished++;
    }
}
