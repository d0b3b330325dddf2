using UnityEngine;

namespace RenbeVik.InfinityScrollView
{
    /// <summary>
    /// An item of an InfinityScrollView; Reload places it at its index's slot, subclasses fill it.
    /// </summary>
    public class InfinityBaseItem : MonoBehaviour
    {
        public virtual void Reload(InfinityScrollView _infinity, int _index)
        {
            transform.localPosition = _infinity.GetItemPosition(_index);
        }
    }
}
