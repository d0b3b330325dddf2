/*
 * Moves an object between three lanes at x = -0.326, 0 and 0.326. One second after the object is
 * enabled, RandomSwithLine starts MoveRight or MoveLeft repeating every 0.02 seconds. Each move
 * lerps x toward a lane, snaps it there, stops repeating and schedules the next decision. Update
 * linecasts each frame toward the Right and Left marker objects, and a hit blocks the matching
 * move. Disabling cancels every pending call.
 */
using UnityEngine;

public class LineChanging : MonoBehaviour
{
    public Vector3 RightPosition;
    public Vector3 CenterPosition;
    public Vector3 LeftPosition;
    public Vector3 CurrentPosition;

    public GameObject Right;
    public GameObject Left;

    public bool RightSide;
    public bool LeftSide;

    public LayerMask mask;
    void OnEnable()
    {
        RightPosition = new Vector3(0.326f, 0, 0);
        LeftPosition = new Vector3(-0.326f, 0, 0);
        CenterPosition = new Vector3(0, 0, 0);
        // Taken on enable and again at each decision, so the lane decisions below use the x that
        // the move starts from.
        CurrentPosition = this.gameObject.transform.position;
        // Random.Range with ints excludes its upper bound, so Range(1, 2) always returns 1 and
        // each decision comes one second later.
        Invoke("RandomSwithLine", Random.Range(1, 2));
    }
    void OnDisable()
    {
        // All three are cancelled so a disabled object doesn't keep moving or deciding when it is
        // enabled again.
        CancelInvoke("RandomSwithLine");
        CancelInvoke("MoveRight");
        CancelInvoke("MoveLeft");
    }
    public void RandomSwithLine()
    {
        CurrentPosition = this.gameObject.transform.position;
        // Any x other than exactly 0 picks a random direction, and so does the center lane, in the
        // last branch.
        if (CurrentPosition.x > CenterPosition.x || CurrentPosition.x < CenterPosition.x)
        {
            int RandomValue = Random.Range(0, 2);
            if (RandomValue == 0)
            {
                InvokeRepeating("MoveRight", 0f, 0.02f);
            }
            else
            {
                InvokeRepeating("MoveLeft", 0f, 0.02f);
            }
        }
        else
        if ((CurrentPosition.x == RightPosition.x) || CurrentPosition.x > CenterPosition.x)
        {
            InvokeRepeating("MoveLeft", 0f, 0.02f);
        }
        else if ((CurrentPosition.x == LeftPosition.x) || CurrentPosition.x < CenterPosition.x)
        {
            InvokeRepeating("MoveRight", 0f, 0.02f);
        }
        else
        {
            InvokeRepeating(Random.Range(0, 2) == 0 ? "MoveRight" : "MoveLeft", 0f, 0.02f);
        }
    }
    /// <summary>
    /// Despite its name, it lerps x toward lower values: from the right lane, or any x above 0, to
    /// the center, and otherwise to the left lane. While RightSide is set it leaves x alone and
    /// only reschedules the decision. Its own repeat isn't cancelled, so the decision keeps being
    /// pushed back and the move waits until the line clears.
    /// </summary>
    public void MoveRight()
    {
        CancelInvoke("RandomSwithLine");
        if (RightSide)
        {
            Invoke("RandomSwithLine", Random.Range(1, 2));
        }
        else
        {
            if ((CurrentPosition.x == RightPosition.x) || CurrentPosition.x > CenterPosition.x)
            {
                // Each call covers 8 × deltaTime of the remaining gap, about 13% at 60 fps, so the
                // lane change is gradual.
                transform.position = Vector3.Lerp(transform.position, new Vector3(CenterPosition.x, transform.position.y, transform.position.z), 8 * Time.deltaTime);
            }
            else
            if ((CurrentPosition.x == CenterPosition.x) || CurrentPosition.x < CenterPosition.x)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(LeftPosition.x, transform.position.y, transform.position.z), 8 * Time.deltaTime);
            }
            // The lerp never lands exactly: within 0.001 of a lane the object is set on it and
            // repeating stops.
            if (Mathf.Abs(transform.position.x - CenterPosition.x) < 0.001f || Mathf.Abs(transform.position.x - LeftPosition.x) < 0.001f)
            {
                // Dividing by 0.326 and rounding gives the lane index -1, 0 or 1. For example, x =
                // 0.3255 gives 0.998, which rounds to 1 and sets x to 0.326.
                transform.position = new Vector3(Mathf.Round(transform.position.x / RightPosition.x) * RightPosition.x, transform.position.y, transform.position.z);
                CancelInvoke("MoveRight");
                Invoke("RandomSwithLine", Random.Range(1, 2));
            }
        }
    }

    /// <summary>
    /// Mirror of MoveRight toward higher x: from the left lane, or any x below 0, to the center,
    /// and otherwise to the right lane. It is held while LeftSide is set.
    /// </summary>
    public void MoveLeft()
    {
        CancelInvoke("RandomSwithLine");
        if (LeftSide)
        {
            Invoke("RandomSwithLine", Random.Range(1, 2));
        }
        else
        {
            if ((CurrentPosition == LeftPosition) || CurrentPosition.x < CenterPosition.x)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(CenterPosition.x, transform.position.y, transform.position.z), 8 * Time.deltaTime);
            }
            else
            if ((CurrentPosition.x == CenterPosition.x) || CurrentPosition.x > CenterPosition.x)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(RightPosition.x, transform.position.y, transform.position.z), 8 * Time.deltaTime);
            }
            if (Mathf.Abs(transform.position.x - CenterPosition.x) < 0.001f || Mathf.Abs(transform.position.x - RightPosition.x) < 0.001f)
            {
                transform.position = new Vector3(Mathf.Round(transform.position.x / RightPosition.x) * RightPosition.x, transform.position.y, transform.position.z);
                CancelInvoke("MoveLeft");
                Invoke("RandomSwithLine", Random.Range(1, 2));
            }
        }
    }

    private void Update()
    {
        // Any collider on mask between this object and the marker blocks that side for the next
        // move call.
        RightSide = Physics.Linecast(transform.position, Right.transform.position, mask);
        LeftSide = Physics.Linecast(transform.position, Left.transform.position, mask);
    }
}
