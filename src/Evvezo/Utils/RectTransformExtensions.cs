using UnityEngine;

namespace Evvezo.Utils
{
    public static class RectTransformExtensions
    {
        public static float GetWidth(this RectTransform trans)
        {
            return trans.rect.width;
        }

        /// <summary>
        /// Puts the pivot at newPos in the parent's space, keeping z.
        /// </summary>
        public static void SetPositionOfPivot(this RectTransform trans, Vector2 newPos)
        {
            trans.localPosition = new Vector3(newPos.x, newPos.y, trans.localPosition.z);
        }
    }
}
