/*
 * Exposes a UI object's draw order as its sibling index under its parent, with one-step and
 * jump-to-end moves; in uGUI later siblings draw on top, so MoveFront raises it above its
 * siblings.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int Depth
    {
        get
        {
            return transform.GetSiblingIndex();
        }
        set
        {
            transform.SetSiblingIndex(value);
        }
    }

    public void BringForward()
    {
        transform.SetSiblingIndex(Depth + 1);
    }

    public void BringBackward()
    {
        transform.SetSiblingIndex(Depth - 1);
    }

    public void MoveFront()
    {
        transform.SetAsLastSibling();
    }

    public void MoveBack()
    {
        transform.SetAsFirstSibling();
    }
}
