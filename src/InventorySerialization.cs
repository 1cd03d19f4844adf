/*
 * Packs each non-empty inventory slot into a 24-byte record and unpacks such records back into an
 * Inventory. GameManager sends these records between clients, and InventorySave writes them to
 * disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using Photon.Realtime;
using ItemDatabase;

public static class InventorySerialization
{
    public static List<byte[]> SerializeInventoryToBytes(Inventory inv)
    {

        List<byte[]> invBytes = new List<byte[]>();

        foreach (InventoryFieldInfo fieldInfo in inv)
        {
            if (fieldInfo.ItemCount != 0)
            {
                // Bytes 0-3 hold the position and 4-7 the count. Bytes 8-23 hold the item ID
                // parsed two hex characters at a time, so the ID needs at least 32 hex digits; for
                // example, "0a1b..." gives 0x0A, 0x1B.
                byte[] singleItemBytes = new byte[24];
                BitConverter.GetBytes(fieldInfo.Position).CopyTo(singleItemBytes, 0);
                BitConverter.GetBytes(fieldInfo.ItemCount).CopyTo(singleItemBytes, 4);

                for (int i = 0; i < 16; i++)
                {
                    singleItemBytes[i + 8] = Convert.ToByte(fieldInfo.Item.ID.Substring(i * 2, 2), 16);
                }

                invBytes.Add(singleItemBytes);
            }
        }

        return invBytes;
    }


    public static Inventory DeserializeInventoryFromBytes(IEnumerable<byte[]> bytes, Inventory inv)
    {
        foreach (byte[] singleItemBytes in bytes)
        {
            int position = BitConverter.ToInt32(singleItemBytes, 0);
            int itemCount = BitConverter.ToInt32(singleItemBytes, 4);
            // BitConverter.ToString yields "0A-1B-...". Removing the dashes and lowering the case
            // gives back "0a1b...", the form the ID was read from.
            string itemID = BitConverter.ToString(singleItemBytes, 8).Replace("-", "");
            inv.Add(itemID.ToLower(), itemCount, position);
        }

        return inv;
    }
}
