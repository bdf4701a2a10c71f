/*
 * Draws an integer or a float as a row of digit sprites under this object, with optional comma
 * sprites between groups of thousands. No sprites exist until the first draw request. While NumObj
 * is null, DrawNumSprite only stores the value and sets ReserveDraw. Update then starts
 * WaitForNumObj, which runs CreateNumObj to build the digit and comma objects and calls
 * DrawNumSprite again, so the request now reaches DrawLeftSide or DrawRightSide. Sprites come from
 * the root resource component's NumberSprite array: the parsed digit is the index for 0-9, and 10
 * is the decimal point.
 */
using UnityEngine;
using System.Collections;

public class DrawNumber : MonoBehaviour {

    /// <summary>
    /// Number of digit slots. It also sets how many commas are created, (Keta - 1) / 3: 3 gives
    /// none, 4 gives one, 7 gives two.
    /// </summary>
    public int Keta = 4;
    public bool AlignRight = false;
    public bool ZeroFill = false;

    private resource scrRes;

    private GameObject[] NumObj;
    private GameObject[] Kamma;

    /// <summary>
    /// Tells Update which reserved value to draw. A later request made before creation overwrites
    /// both the flag and the value, so only the latest request is drawn.
    /// </summary>
    private bool isInteger = true;

    // reserve
    private bool ReserveDraw = false;
    private int ReserveInt = 0;
    private float ReserveFloat = 0f;
    void Update()
    {
        if (ReserveDraw)
        {
            if (isInteger)
            {
                StartCoroutine(WaitForNumObj(ReserveInt));
            }
            else
            {
                StartCoroutine(WaitForNumObj(ReserveFloat));
            }
            // Clearing the flag in the same frame keeps Update from starting another creation
            // coroutine on the next frame.
            ReserveDraw = false;
        }
    }

    IEnumerator CreateNumObj()
    {
        scrRes = transform.root.GetComponent<resource>();

        // make number sprite
        NumObj = new GameObject[Keta];
        for (int i = 0; i < NumObj.Length; i++)
        {
            NumObj[i] = (GameObject)Instantiate(Resources.Load("System/SpriteNum"));
            NumObj[i].name = i.ToString();
            NumObj[i].transform.parent = transform;
            if (AlignRight)
            {
                // With AlignRight the last slot sits at x 0 and earlier slots go left. For Keta 4,
                // slot 0 is at -0.24 and slot 3 at 0.
                NumObj[i].transform.localPosition = new Vector3((i - Keta + 1) * 0.08f, 0, 0);
            }
            else
            {
                NumObj[i].transform.localPosition = new Vector3(i * 0.08f, 0, 0);
            }
            NumObj[i].transform.localScale = Vector3.one;
            NumObj[i].layer = gameObject.layer;
            NumObj[i].SetActive(false);
        }
        // kamma
        int kNum = (Keta - 1) / 3;
        if (kNum > 0)
        {
            Kamma = new GameObject[kNum];
            for (int i = 0; i < Kamma.Length; i++)
            {
                Kamma[i] = (GameObject)Instantiate(Resources.Load("System/Kamma"));
                Kamma[i].name = "kamma" + i.ToString();
                Kamma[i].transform.parent = transform;
                Kamma[i].transform.localScale = Vector3.one;
                Vector3 pos = Kamma[i].transform.localPosition;
                if (AlignRight)
                {
                    // Right-aligned commas count from the right end. Comma 0 at -0.2 lies midway
                    // between the slots at -0.24 and -0.16, just before the last three digits.
                    // Left-aligned commas are placed per number in DrawLeftSide.
                    pos.x = -((i + 1) * 3) * 0.08f + 0.04f;
                }
                Kamma[i].SetActive(false);
                pos.y = -0.06f;
                pos.z = -0.05f;
                Kamma[i].transform.localPosition = pos;
                Kamma[i].layer = gameObject.layer;
            }
        }
        yield return null;
    }

    IEnumerator WaitForNumObj(float num)
    {
        // Waiting on CreateNumObj means NumObj exists before DrawNumSprite runs, so the call draws
        // instead of reserving again.
        yield return StartCoroutine(CreateNumObj());
        DrawNumSprite(num);
    }
    IEnumerator WaitForNumObj(int num)
    {
        yield return StartCoroutine(CreateNumObj());
        DrawNumSprite(num);
    }

    public void DrawNumSprite(float num)
    {
        if (NumObj == null)
        {
            ReserveDraw = true;
            isInteger = false;
            ReserveFloat = num;
        }
        else
        {
            // Floats are drawn left-aligned whatever AlignRight says.
            DrawLeftSide(num);
        }
    }
    public void DrawNumSprite(int num)
    {
        if (NumObj == null)
        {
            ReserveDraw = true;
            isInteger = true;
            ReserveInt = num;
        }
        else
        {
            if (AlignRight)
            {
                DrawRightSide(num);
            }
            else
            {
                DrawLeftSide(num);
            }
        }
    }

    void DrawLeftSide(float num)
    {
        // Each character of the string fills one slot from the left, and characters beyond Keta
        // are dropped. For example, 3.14159 with Keta 4 shows 3.14.
        string str = num.ToString();
        for (int i = 0; i < NumObj.Length; i++)
        {
            if (i < str.Length)
            {
                NumObj[i].SetActive(true);
                if (str.Substring(i, 1) == ".")
                {
                    NumObj[i].GetComponent<SpriteRenderer>().sprite = scrRes.NumberSprite[10];
                }
                else
                {
                    int temp;
                    int.TryParse(str.Substring(i, 1), out temp);
                    NumObj[i].GetComponent<SpriteRenderer>().sprite = scrRes.NumberSprite[temp];
                }
            }
            else
            {
                NumObj[i].SetActive(false);
            }
        }
    }

    void DrawLeftSide(int num)
    {
        string str = num.ToString();

        // num sprite
        for (int i = 0; i < NumObj.Length; i++)
        {
            if (i < str.Length)
            {
                NumObj[i].SetActive(true);

                int temp;
                int.TryParse(str.Substring(i, 1), out temp);

                NumObj[i].GetComponent<SpriteRenderer>().sprite = scrRes.NumberSprite[temp];
            }
            else
            {
                NumObj[i].SetActive(false);
            }
        }

        // draw "," kamma
        int kamma = (Keta - 1) / 3;
        int info = (str.Length - 1) / 3;
        float kpos = ((str.Length - 1) % 3 + 1) * 0.08f - 0.04f;
        // When Keta is under 4, Kamma stays null, but kamma is then 0, so the loop never reads it.
        for (int i = 0; i < kamma; i++)
        {
            if (i < info)
            {
                Kamma[i].SetActive(true);
                Vector3 tempV = Kamma[i].transform.localPosition;
                tempV.x = 0.08f * 3 * i + kpos;
                Kamma[i].transform.localPosition = tempV;
            }
            else
            {
                Kamma[i].SetActive(false);
            }
        }
    }

    void DrawRightSide(int num)
    {
        string str = num.ToString();
        int length = str.Length - 1;
        // num sprite
        for (int i = NumObj.Length - 1; i >= 0; i--)
        {
            if (length >= 0)
            {
                NumObj[i].SetActive(true);

                int temp;
                int.TryParse(str.Substring(length, 1), out temp);
                NumObj[i].GetComponent<SpriteRenderer>().sprite = scrRes.NumberSprite[temp];
            }
            else
            {
                if (ZeroFill)
                {
                    NumObj[i].SetActive(true);
                    NumObj[i].GetComponent<SpriteRenderer>().sprite = scrRes.NumberSprite[0];
                }
                else
                {
                    NumObj[i].SetActive(false);
                }
            }
            length--;
        }

        // With ZeroFill the commas are left untouched, keeping whatever active state they had,
        // which is inactive straight after CreateNumObj.
        if (ZeroFill)
        {
            return;
        }
        // draw "," kamma
        int kamma = (Keta - 1) / 3;
        // Right-aligned commas keep the positions set in CreateNumObj, and only the number shown
        // changes. 1234 gives info 1, so comma 0 shows; 999 gives 0, so none show.
        int info = (str.Length - 1) / 3;
        for (int i = 0; i < kamma; i++)
        {
            if (i < info)
            {
                Kamma[i].SetActive(true);
            }
            else
            {
                Kamma[i].SetActive(false);
            }
        }
    }

}
