using UnityEngine;

namespace ItemDatabase
{
    /// <summary>
    /// Shows the inventory as text: one line per occupied field.
    /// </summary>
    public class SimpleInventoryVisualizer : MonoBehaviour
    {
        public void Show(Inventory inv)
        {
            Debug.Log("Inventář:");
            foreach (InventoryFieldInfo field in inv)
            {
                if (field.ItemCount != 0)
                {
                    Debug.Log(string.Format("  {0}: {1} x{2}", field.Position, field.Item.VisibleName, field.ItemCount));
                }
            }
        }
    }
}
