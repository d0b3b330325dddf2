using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

namespace RenbeVik.InfinityScrollView
{
    /// <summary>
    /// A list of total items made from itemPrefab under content, laid out along the type's axis in the
    /// direction its settings give; InternalReload reloads each item with its index.
    /// </summary>
    public class InfinityScrollView : MonoBehaviour
    {
        public InfinityType type = InfinityType.Vertical;
        public VerticalType verticalType = VerticalType.TopToBottom;
        public HorizontalType horizontalType = HorizontalType.LeftToRight;
        public DetemineLocationType locationType = DetemineLocationType.BaseOnObjectCreate;

        public RectTransform content;
        public GameObject itemPrefab;
        public float itemSize = 100f;
        public float spacing = 0f;

        public object CacheObjectData { get; set; }

        private List<InfinityBaseItem> items = new List<InfinityBaseItem>();
        private int total;

        public void Setup(int _total)
        {
            total = _total;
            while (items.Count < total)
            {
                items.Add(GameUtils.CreateUIItem<InfinityBaseItem>(itemPrefab, content));
            }
            for (int i = 0; i < items.Count; i++)
            {
                items[i].gameObject.SetActive(i < total);
            }

            float length = total * (itemSize + spacing);
            if (type == InfinityType.Vertical)
            {
                content.sizeDelta = new Vector2(content.sizeDelta.x, length);
            }
            else
            {
                content.sizeDelta = new Vector2(length, content.sizeDelta.y);
            }
        }

        public void InternalReload()
        {
            for (int i = 0; i < total; i++)
            {
                items[i].Reload(this, i);
            }
        }

        /// <summary>
        /// Position under content of the item at index: its top (vertical) or left (horizontal) edge,
        /// or its bottom or right edge with OverrideLocation.
        /// </summary>
        public Vector3 GetItemPosition(int index)
        {
            bool forward = type == InfinityType.Vertical ? verticalType == VerticalType.TopToBottom : horizontalType == HorizontalType.LeftToRight;
            int slot = forward ? index : total - 1 - index;
            float pos = slot * (itemSize + spacing);
            if (locationType == DetemineLocationType.OverrideLocation)
            {
                pos += itemSize;
            }
            return type == InfinityType.Vertical ? new Vector3(0, -pos, 0) : new Vector3(pos, 0, 0);
        }
    }
}
