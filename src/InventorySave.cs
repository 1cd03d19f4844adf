/*
 * Writes and reads a player's serialized inventory as inv.dat under saveName/playerName through
 * saving. SaveInv refuses player names that would resolve outside the save folder.
 */
using ItemDatabase;
using System.IO;
using UnityEngine;


public static class InventorySave
{
    public static void SaveInv(byte[][] inv, string saveName, string playerName)
    {
        if (!IsInsideSaveFolder(saveName, playerName))
        {
            Debug.LogWarning("Neplatné jméno hráče: " + playerName);
            return;
        }
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath + "/saves", saveName, playerName));
        saving.SaveData(saveName + "/" + playerName, "inv.dat", inv);
        Debug.Log("INV saved!");
    }
    private static bool IsInsideSaveFolder(string saveName, string playerName)
    {
        string saveFolder = Path.GetFullPath(Path.Combine(Application.persistentDataPath + "/saves", saveName));
        string playerFolder = Path.GetFullPath(Path.Combine(saveFolder, playerName));
        // Example: playerName "../other" leaves the save folder and returns false, while "p1"
        // stays inside and returns true.
        return playerFolder == saveFolder || playerFolder.StartsWith(saveFolder + Path.DirectorySeparatorChar);
    }
    public static byte[][] LoadInv(string saveName, string playerName)
    {
        return saving.LoadData<byte[][]>(saveName + "/" + playerName, "inv.dat");
    }
}
