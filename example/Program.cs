// The start: a console host that does Unity's part for the game's scripts. It builds the scenes and
// prefabs (Scenes.cs), loads "Loading" (or the scene named as the argument), then reads one command a
// line from standard input and runs frames after each.
using System;
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// What a command sets off gets five frames to play out before the next line is read; the first
    /// scene load gets the same.
    /// </summary>
    public const int FramesAfterCommand = 5;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Loading");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Only bad input is caught and logged: a missing word, a number that does not parse,
            // or a name that Find cannot match. Other exceptions are not caught here.
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Debug.Log(e.Message);
            }
        }
    }

    public static void Start(string scene)
    {
        // The PUN stub is reset along with the engine, so a new Start has no rooms, queued
        // callbacks or local player left from an earlier one.
        EngineHost.Reset();
        PhotonNetwork.Reset();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Frames(FramesAfterCommand);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame();
        }
    }

    public static void Run(string line)
    {
        // The line is trimmed, then split on single spaces. rest is everything after the first two
        // words, e.g. "type NickName Big Bob" puts "Big Bob" into NickName.
        string[] words = line.Trim().Split(' ');
        string rest = string.Join(" ", words.Skip(2));
        // Reads an optional count: word i when it is present, else the default. "key w" holds w
        // for 1 frame, "key w 10" for 10.
        int Number(int i, int otherwise) => words.Length > i ? int.Parse(words[i]) : otherwise;
        switch (words[0])
        {
            case "type":
                Find(words[1]).GetComponent<TMP_InputField>().text = rest;
                break;
            case "click":
                // All words after "click" form the name, so labels with spaces work, and every
                // click handler on the object gets its own event.
                foreach (IPointerClickHandler handler in Find(string.Join(" ", words.Skip(1))).GetComponents<IPointerClickHandler>())
                {
                    handler.OnPointerClick(new PointerEventData());
                }
                break;
            case "key":
                Hold(words[1].ToLowerInvariant(), Number(2, 1));
                break;
            case "lmb":
                Hold("mouse0", 1);
                break;
            case "move":
                Input.SetAxis("Horizontal", float.Parse(words[1]));
                Input.SetAxis("Vertical", float.Parse(words[2]));
                // An optional fifth word names a key held for as many frames as the axes, e.g.
                // "move 0 1 20 x" holds x for 20 frames. FRAMES defaults to 1.
                string held = words.Length > 4 ? words[4].ToLowerInvariant() : null;
                if (held != null)
                {
                    Input.SetKey(held, true);
                }
                Frames(Number(3, 1));
                Input.SetKey(held ?? "", false);
                Input.SetAxis("Horizontal", 0);
                Input.SetAxis("Vertical", 0);
                break;
            case "look":
                Input.SetAxis("Mouse X", float.Parse(words[1]));
                Input.SetAxis("Mouse Y", float.Parse(words[2]));
                Frames(1);
                Input.SetAxis("Mouse X", 0);
                Input.SetAxis("Mouse Y", 0);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "wait":
                Frames(Number(1, 1));
                break;
            case "room":
                // The room's master is a new player called host_of_NAME, so the local client can
                // then join NAME as a second player.
                PhotonNetwork.OpenRoomOf(words[1], "host_of_" + words[1]);
                break;
            case "player":
                // Adds NICK to the local client's current room and spawns a Player at (8, 1, 8)
                // owned by NICK.
                PhotonNetwork.Spawn("Player", new Vector3(8, 1, 8), Quaternion.identity, PhotonNetwork.EnterCurrentRoom(words[1]));
                break;
            case "show":
                Show();
                break;
            default:
                // An empty line also lands here, since splitting "" gives one empty word.
                Debug.Log("Commands: type FIELD TEXT, click BUTTON, key KEY [FRAMES], move H V FRAMES [KEY], look DX DY, mouse X Y, lmb, wait FRAMES, room NAME, player NICK, show");
                break;
        }
        Frames(FramesAfterCommand);
    }

    // An active object by its name, or a button by its label.
    public static GameObject Find(string name)
    {
        // Object names are tried first. Only if none matches is a clickable object found by the
        // text of its first TMP_Text below it, e.g. a save's label.
        GameObject found = EngineHost.Objects.FirstOrDefault(go => go.name == name)
            ?? EngineHost.Objects.FirstOrDefault(go => go.GetComponent<IPointerClickHandler>() != null && go.GetComponentInChildren<TMP_Text>()?.text == name);
        if (found == null)
        {
            throw new ArgumentException("No active object " + name);
        }
        return found;
    }

    static void Hold(string key, int frames)
    {
        Input.SetKey(key, true);
        Frames(frames);
        Input.SetKey(key, false);
    }

    static void Show()
    {
        Debug.Log("Scene " + SceneManager.GetActiveScene().name + (PhotonNetwork.CurrentRoom == null ? "" : ", room " + PhotonNetwork.CurrentRoom.Name));
        foreach (GameObject go in EngineHost.Objects)
        {
            // The texts of all three text kinds are joined with " | " and empty ones are dropped.
            // With none left, no quoted part is printed.
            string texts = string.Join(" | ", go.GetComponents<TMP_Text>().Select(t => t.text).Concat(go.GetComponents<TMP_InputField>().Select(t => t.text))
                .Concat(go.GetComponents<UnityEngine.UI.Text>().Select(t => t.text)).Where(t => t != ""));
            Debug.Log("  " + go.name + " " + go.transform.position + (texts == "" ? "" : " \"" + texts + "\""));
        }
    }
}
