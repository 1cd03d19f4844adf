/*
 * Lists saved games by creating a buttonSave copy under content for each folder in the "saves"
 * directory, labelled with the folder's name. The directory is created first, so a first run still
 * has a folder to read.
 */
using Photon.Pun;
using System.IO;
using UnityEngine;
using TMPro;

public class SavedGamesMng : MonoBehaviour
{
    public GameObject content;
    public GameObject buttonSave;
    public void ShowSaves()
    {
        
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "saves"));
        string[] savedGames = Directory.GetDirectories(Application.persistentDataPath + "/" + "saves");

        foreach (var savedGame in savedGames)
        {
            GameObject button = Instantiate(buttonSave);
            button.transform.SetParent(content.transform, false);
            button.GetComponentInChildren<TextMeshProUGUI>().text = Path.GetFileName(savedGame);

        }

    }
}
