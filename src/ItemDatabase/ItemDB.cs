using System.Collections.Generic;

namespace ItemDatabase
{
    public class ItemMetadata
    {
        public string ID;
        public string VisibleName;
    }

    /// <summary>
    /// The game's items: the resources that trees and stones give. IDs are 32 lower-case hex digits,
    /// the 16 bytes that InventorySerialization writes.
    /// </summary>
    public static class ItemDB
    {
        static readonly Dictionary<string, ItemMetadata> items = new Dictionary<string, ItemMetadata>
        {
            { "4e1f8c2a9b7d4a6e8c3f5b1d2a7e9c04", new ItemMetadata { ID = "4e1f8c2a9b7d4a6e8c3f5b1d2a7e9c04", VisibleName = "Dřevo" } },
            { "b93a6d1e5c8f4b2a9e7d3c6f1a8b5e20", new ItemMetadata { ID = "b93a6d1e5c8f4b2a9e7d3c6f1a8b5e20", VisibleName = "Kámen" } }
        };

        public static ItemMetadata GetItemMetadata(string id)
        {
            return items[id];
        }
    }
}
