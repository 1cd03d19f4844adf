/*
 * Holds a list of (item id, amount) requirements, checks them against an Inventory, and removes
 * them once buildingStation places the piece.
 */
using System;
using System.Collections.Generic;
using ItemDatabase;
using UnityEngine;

class Recept
{
    private List<Tuple<string, int>> suroviny;
    public Recept (List<Tuple<string,int>> tuples)
    {
        suroviny = tuples;
    }
    public bool Kontrola(Inventory inv, out string msg)
    {
        msg = "";
        foreach (Tuple<string, int> surovina in suroviny)
        {
            Debug.Log(inv.GetItemCount(surovina.Item1));        
            Debug.Log(ItemDB.GetItemMetadata(surovina.Item1).VisibleName);        
            // Stops at the first item that falls short, so msg names only that one; an empty list
            // passes.
            if(inv.GetItemCount(surovina.Item1) < surovina.Item2)
            {
                msg = string.Format("Nedostatek {0}, je potřeba {1}", surovina.Item1, surovina.Item2);
                return false;
            }
        }
        return true;
    }
    public void removeItems(Inventory inv, SimpleInventoryVisualizer vis)
    {
        foreach (Tuple<string, int> item in suroviny)
        {
            // Amounts are not rechecked here; buildingStation calls this only after Kontrola
            // passes.
            inv.Remove( item.Item1, item.Item2);
            inv.RegisterVisualizer(vis);

        }
    }

}
