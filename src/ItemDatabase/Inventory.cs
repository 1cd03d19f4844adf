/*
 * Keeps the fields in an array built on first use. Adding by ID picks a field and passes the new
 * total to the positional Add, which looks the item up in ItemDB and refreshes. Remove takes
 * counts field by field and refreshes once at the end. A visualizer is shown the inventory when it
 * registers and again on each refresh.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ItemDatabase
{
    public class InventoryFieldInfo
    {
        public int Position;
        public int ItemCount;
        public ItemMetadata Item;
    }

    /// <summary>
    /// The player's fixed number of fields; a field holds one item and its count, an empty one has
    /// ItemCount 0. Every change is shown by the registered visualizers.
    /// </summary>
    public class Inventory : MonoBehaviour, IEnumerable<InventoryFieldInfo>
    {
        public int fieldCount = 20;
        InventoryFieldInfo[] fields;
        readonly List<SimpleInventoryVisualizer> visualizers = new List<SimpleInventoryVisualizer>();

        InventoryFieldInfo[] Fields
        {
            get
            {
                // Built on first read, so a fieldCount set before then decides the size.
                if (fields == null)
                {
                    fields = Enumerable.Range(0, fieldCount).Select(i => new InventoryFieldInfo { Position = i }).ToArray();
                }
                return fields;
            }
        }

        public void Add(string id, int count)
        {
            // A field already holding the ID wins over the first empty one. E.g. adding 2 when
            // field 3 holds 5 of that ID sets field 3 to 7.
            InventoryFieldInfo field = Fields.FirstOrDefault(f => f.ItemCount > 0 && f.Item.ID == id) ?? Fields.FirstOrDefault(f => f.ItemCount == 0);
            if (field == null)
            {
                Debug.Log("Inventář je plný");
                return;
            }
            Add(id, field.ItemCount + count, field.Position);
        }

        public void Add(string id, int count, int position)
        {
            // An ID missing from ItemDB throws here, before the count is written.
            Fields[position].Item = ItemDB.GetItemMetadata(id);
            Fields[position].ItemCount = count;
            Refresh();
        }

        public void Remove(string id, int count)
        {
            foreach (InventoryFieldInfo field in Fields.Where(f => f.ItemCount > 0 && f.Item.ID == id))
            {
                // Fields are drained in position order. Asking for more than the total empties
                // each matching field and reports nothing.
                int taken = System.Math.Min(count, field.ItemCount);
                field.ItemCount -= taken;
                count -= taken;
                if (field.ItemCount == 0)
                {
                    field.Item = null;
                }
            }
            Refresh();
        }

        public int GetItemCount(string id)
        {
            return Fields.Where(f => f.ItemCount > 0 && f.Item.ID == id).Sum(f => f.ItemCount);
        }

        public void RegisterVisualizer(SimpleInventoryVisualizer vis)
        {
            if (vis != null && !visualizers.Contains(vis))
            {
                visualizers.Add(vis);
                vis.Show(this);
            }
        }

        void Refresh()
        {
            foreach (SimpleInventoryVisualizer vis in visualizers.Where(v => v != null))
            {
                vis.Show(this);
            }
        }

        public IEnumerator<InventoryFieldInfo> GetEnumerator()
        {
            return ((IEnumerable<InventoryFieldInfo>)Fields).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
