/*
 * Plays the game through from start to finish under xUnit. Each test starts a scene with
 * Program.Start, feeds text commands to Program.Run one line at a time, and then checks the active
 * scene, the network room, components found in the scene, save files and text captured from the
 * console. The constructor points Application.persistentDataPath at a new temporary folder, seeds
 * UnityEngine.Random and routes Console output into a StringWriter. Dispose undoes the console
 * change and deletes the folder. The data path, the random state, Console.Out and
 * EngineHost.Objects are all process-wide, so the assembly attribute makes the tests run one after
 * another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ItemDatabase;
using Photon.Chat.Demo;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the start's scenes and commands, with its own persistentDataPath.
public class GameTests : IDisposable
{
    /// <summary>
    /// Holds everything written to Console during one test. Asserts search log.ToString() for game
    /// messages and for the "PUN: RPC ... sent to ..." traces.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// The writer that was in place before the constructor ran, kept so Dispose can hand the
    /// console back to it.
    /// </summary>
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// A GUID in "N" format gives 32 hex digits with no dashes, so each test instance gets its own
    /// folder and saves from one test don't show up in another.
    /// </summary>
    readonly string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The data path is set before any scene starts, so every save lands under this test's folder.
    /// Seed 1 makes random draws the same on each run.
    /// </summary>
    public GameTests()
    {
        Application.persistentDataPath = data;
        UnityEngine.Random.InitState(1);
        Console.SetOut(log);
    }

    /// <summary>
    /// The console is restored before the folder is deleted. The Exists check covers tests that
    /// never write anything. Recursive delete removes nested save and player folders.
    /// </summary>
    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
    }

    /// <summary>
    /// Lines run strictly in order, so each command sees the effects of the ones before it.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>
    /// Returns the first matching live object, or null. Several asserts rely on that null after
    /// scenes change.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Compares full names exactly, so prefab copies must be asked for as, say,
    /// "SaveButton(Clone)".
    /// </summary>
    static GameObject[] All(string name) => EngineHost.Objects.Where(go => go.name == name).ToArray();
    /// <summary>
    /// Builds data/saves/parts..., for example Save("svet", "map.dat") gives
    /// &lt;data&gt;/saves/svet/map.dat.
    /// </summary>
    string Save(params string[] parts) => Path.Combine(new[] { data, "saves" }.Concat(parts).ToArray());

    /// <summary>
    /// Shared opening for most tests: start at Loading, set a nickname, name the room and create
    /// it, then wait 50. The default "svet" is the save folder the later asserts look in.
    /// </summary>
    static void NewGame(string room = "svet")
    {
        Program.Start("Loading");
        Run("type NickName Karel", "click SetNickname", "type RoomName " + room, "click Create", "wait 50");
    }

    // Puts the player just before the target, facing it, where only the axe's swing reaches it.
    static void StandBefore(GameObject target)
    {
        // Collider bounds are in world space. With a box whose min.z is 3 and center.x is 1, the
        // player ends up at (1, 0, 2.45).
        Bounds box = target.GetComponentInChildren<Collider>().bounds;
        Find<Movement>().transform.position = new Vector3(box.center.x, 0, box.min.z - 0.55f);
        // The wait lets the engine run frames at the new position before the caller swings.
        Run("wait 2");
    }

    [Fact]
    public void StartConnectsJoinsTheLobbyAndLoadsTheMainMenu()
    {
        Program.Start("Loading");
        // Starting at Loading is expected to end on MainMenu with a non-empty UserId already set.
        Assert.Equal("MainMenu", Scene);
        Assert.False(string.IsNullOrEmpty(PhotonNetwork.AuthValues.UserId));
    }

    [Fact]
    public void NicknameIsTakenFromItsField()
    {
        Program.Start("Loading");
        Run("type NickName Karel", "click SetNickname");
        Assert.Equal("Karel", PhotonNetwork.NickName);
    }

    [Fact]
    public void NewGameOpensTheRoomAsMasterAndLoadsTheGame()
    {
        NewGame();
        Assert.Equal("game", Scene);
        Assert.Equal("svet", PhotonNetwork.CurrentRoom.Name);
        Assert.True(PhotonNetwork.IsMasterClient);
        Assert.True(Directory.Exists(Save("svet")));
    }

    [Fact]
    public void NewGameRefusesAnEmptyNameRenamesAnExistingSaveAndRetriesATakenRoom()
    {
        Program.Start("Loading");
        // With no room name typed, Create must only log the message and open no room.
        Run("click Create");
        Assert.Contains("Neni zadan nazev", log.ToString());
        Assert.Null(PhotonNetwork.CurrentRoom);

        Directory.CreateDirectory(Save("svet"));
        // The prepared folder makes the save name taken, and "room svet" runs first. The asserts
        // then expect the room to become "svet1" and the save "svet_".
        Run("room svet", "type RoomName svet", "click Create", "wait 5");
        Assert.Equal("svet1", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal("svet_", Find<GameManager>().saveName);
    }

    [Fact]
    public void SavedGamesShowOneButtonPerSaveFolder()
    {
        Directory.CreateDirectory(Save("alfa"));
        Directory.CreateDirectory(Save("beta"));
        Program.Start("Loading");
        Run("click SavedGames");
        // Button texts are sorted before comparing, because their order in the scene is not part
        // of what is checked.
        Assert.Equal(new[] { "alfa", "beta" }, All("SaveButton(Clone)").Select(b => b.GetComponentInChildren<TMP_Text>().text).OrderBy(t => t));
    }

    [Fact]
    public void ContinueOpensTheSaveAsARoom()
    {
        Directory.CreateDirectory(Save("alfa"));
        Program.Start("Loading");
        Run("click SavedGames", "click alfa", "wait 5");
        Assert.Equal("alfa", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal("alfa", Find<GameManager>().saveName);
    }

    [Fact]
    public void JoinEntersAnotherPlayersRoomAsClientAndLogsAnUnknownOne()
    {
        Program.Start("Loading");
        Run("type JoinName nikde", "click Join");
        Assert.Contains("32758", log.ToString());
        Assert.Equal("MainMenu", Scene);

        // "room cizi" comes first so there is a room to join. The asserts cover the client side:
        // not master, two players, and a LoadClient RPC sent to the master.
        Run("room cizi", "type JoinName cizi", "click Join", "wait 5");
        Assert.Equal("game", Scene);
        Assert.False(PhotonNetwork.IsMasterClient);
        Assert.Equal(2, PhotonNetwork.CurrentRoom.PlayerCount);
        Assert.Contains("PUN: RPC LoadClient sent to MasterClient", log.ToString());
        Run("key escape");
        // On a client, escape opens clientPauseMenu rather than the master's pauseMenu.
        Assert.True(Find<inputUI>().clientPauseMenu.activeSelf);
    }

    [Fact]
    public void WorldStartSpreadsTreesAndStonesInTheForestAndTilesThePond()
    {
        NewGame();
        Bounds forest = Find<fitter>().GetComponent<Renderer>().bounds;
        List<GameObject> objects = Find<MapManager>().objects;
        // With seed 1 the world start gives 12 objects, at least one of them a tree.
        Assert.Equal(12, objects.Count);
        Assert.Contains(objects, o => o.name == "Tree(Clone)");
        foreach (GameObject o in objects)
        {
            Vector3 p = o.transform.position;
            Assert.InRange(p.x, forest.min.x, forest.max.x);
            Assert.InRange(p.z, forest.min.z, forest.max.z);
            // Spacing rule: no two objects may both be within 1 unit on x and within 1 unit on z.
            Assert.DoesNotContain(objects, other => other != o && Math.Abs(other.transform.position.x - p.x) <= 1 && Math.Abs(other.transform.position.z - p.z) <= 1);
        }
        // Six "Water(Clone)" tiles are expected for the pond.
        Assert.Equal(6, All("Water(Clone)").Length);
        Assert.NotNull(Find<Inventory>());
        Assert.Equal("svet", Find<inputUI>().roomNameText.text);

        // On a scaled terrain the spacing holds between the objects' world positions.
        Program.Start("Loading");
        ((GameObject)Resources.Load("Map", typeof(GameObject))).transform.localScale = new Vector3(0.5f, 1, 0.5f);
        // The Map resource has been scaled to half on x and z, and a second room, "les", is then
        // created.
        Run("type RoomName les", "click Create", "wait 50");
        objects = Find<MapManager>().objects;
        // The spacing is read from fitter.rozestup, so the check follows whatever gap the
        // component uses.
        float apart = Find<fitter>().rozestup;
        Assert.DoesNotContain(objects, o => objects.Any(other => other != o && Math.Abs(other.transform.position.x - o.transform.position.x) <= apart && Math.Abs(other.transform.position.z - o.transform.position.z) <= apart));
    }

    [Fact]
    public void PlayerWalksSprintsJumpsFallsAndLooksAndRemoteCopiesLoseTheirCameras()
    {
        NewGame();
        Transform player = Find<Movement>().transform;
        // The int argument is the number of decimal places both values are rounded to before
        // comparing.
        Assert.Equal(0, player.position.y, 2);
        Vector3 start = player.position;
        Run("move 0 1 10");
        float walked = player.position.z - start.z;
        // Ten frames of "move 0 1 10" are expected to carry the player 2.4 units along z.
        Assert.Equal(2.4f, walked, 2);
        Run("move 0 1 10 leftshift");
        // Holding leftshift is expected to cover five times that, 12 units, checked to one
        // decimal.
        Assert.Equal(5 * 2.4f, player.position.z - start.z - walked, 1);
        Run("key space");
        Assert.True(player.position.y > 0.3f);
        // After the jump, 60 frames are expected to bring the player back to height 0.
        Run("wait 60");
        Assert.Equal(0, player.position.y, 2);
        Run("look 45 0");
        // "look 45 0" is expected to give a yaw of 90 degrees.
        Assert.Equal(90, player.rotation.eulerAngles.y, 1);

        Run("player Anna");
        // After another player joins, only one camera may sit under a "Head". The remote copy
        // keeps none.
        Assert.Single(EngineHost.Objects, go => go.GetComponent<Camera>() != null && go.transform.parent.name == "Head");
    }

    [Fact]
    public void EscapeOpensAndClosesThePauseMenuAndTakesControlAway()
    {
        NewGame();
        inputUI ui = Find<inputUI>();
        Run("key escape");
        Assert.True(ui.pauseMenu.activeSelf);
        // With the pause menu open, control is false, and the move below must leave the position
        // unchanged.
        Assert.False(ui.control);
        string at = Find<Movement>().transform.position.ToString();
        Run("move 0 1 10");
        Assert.Equal(at, Find<Movement>().transform.position.ToString());
        Run("key escape");
        Assert.False(ui.pauseMenu.activeSelf);
        Assert.True(ui.control);
    }

    [Fact]
    public void MiningCostsOneHealthASwingAndGivesTheResourceOnlyBelowZero()
    {
        NewGame();
        Inventory inv = Find<Inventory>();
        Mineable tree = Find<MapManager>().objects.First(o => o.name == "Tree(Clone)").GetComponent<Mineable>();
        int health = tree.objectHealth;
        StandBefore(tree.gameObject);
        Run("lmb");
        // A single swing takes exactly one point of health.
        Assert.Equal(health - 1, tree.objectHealth);

        Mineable stone = Find<MapManager>().objects.First(o => o.name == "Stone(Clone)").GetComponent<Mineable>();
        StandBefore(stone.gameObject);
        // A Unity object tests false once destroyed, so the loop ends when the stone is gone, or
        // after 25 swings.
        for (int i = 0; i < 25 && stone; i++)
        {
            // The inventory holds no stone while the health is 0 or more. Once it drops below
            // zero, it holds objectHealthBasic stones.
            Assert.Equal(stone.objectHealth >= 0 ? 0 : stone.objectHealthBasic, inv.GetItemCount(Scenes.Stone));
            Run("lmb");
        }
        Assert.False(stone);
        // The fields are still read from the managed object after destruction.
        Assert.Equal(stone.objectHealthBasic, inv.GetItemCount(Scenes.Stone));
        Assert.DoesNotContain(stone.gameObject, Find<MapManager>().objects);
        // The log text is checked as written, with the count appended.
        Assert.Contains("Kámen x" + stone.objectHealthBasic, log.ToString());
    }

    [Fact]
    public void BuildingTakesTheResourcesPlacesTurnsRedOverAnotherAndRemoves()
    {
        NewGame();
        Run("player Anna");
        Inventory inv = Find<Inventory>();
        // Two pieces of wood are not enough, so the first click must log the message, keep both
        // pieces and place nothing.
        inv.Add(Scenes.Wood, 2);
        Find<Movement>().transform.position = new Vector3(0, 0, -10);
        Run("key b", "click Build", "mouse 400 450", "lmb");
        Assert.Contains("Nedostatek materilů", log.ToString());
        Assert.Equal(2, inv.GetItemCount(Scenes.Wood));
        Assert.Empty(Find<BuildingManager>().buildings);

        inv.Add(Scenes.Wood, 5);
        Run("lmb");
        // 2 + 5 = 7 pieces, and 4 remain, so the wall took 3.
        Assert.Equal(4, inv.GetItemCount(Scenes.Wood));
        GameObject wall = Assert.Single(Find<BuildingManager>().buildings);
        Assert.Equal(0, wall.transform.position.x, 3);
        // With the player at z -10 and the pointer at (400, 450), the wall is expected at x 0, z
        // -2.78.
        Assert.Equal(-2.78, wall.transform.position.z, 2);
        // The preview is the WallBody not yet placed. It is expected to report kolize and set
        // _ZmenaBarvy to 1 while it overlaps the placed wall.
        Buildable preview = All("WallBody").Select(b => b.GetComponent<Buildable>()).Single(b => !b.polozeno);
        Assert.True(preview.kolize);
        Assert.Equal(1, preview.material.material.GetFloat("_ZmenaBarvy"));
        // A second click over the occupied spot adds nothing. "key e 30" is expected to turn the
        // preview's parent to 30 degrees.
        Run("lmb", "key e 30");
        Assert.Single(Find<BuildingManager>().buildings);
        Assert.Equal(30, preview.transform.parent.rotation.eulerAngles.y, 1);

        // Placing the wall is expected to send no AllBuffered RPC.
        Assert.DoesNotContain("sent to AllBuffered", log.ToString());

        // The click comes in the frame the pointer reaches the wall.
        Run("click Remove", "mouse 0 0");
        // Set directly, so the next frame's pointer is over the wall.
        Input.mousePosition = new Vector3(400, 450);
        Run("lmb");
        Assert.Empty(Find<BuildingManager>().buildings);
        Assert.False(wall);
        Run("key escape");
        // Escape is expected to close the build view and hand control back.
        Assert.False(Find<buildingStation>().buildView.enabled);
        Assert.True(Find<inputUI>().control);
    }

    [Fact]
    public void SaveWritesTheWorldAndTheInventoryAndExitAndContinueRestoresThem()
    {
        NewGame();
        Find<Inventory>().Add(Scenes.Wood, 3);
        Find<BuildingManager>().buildings.Add(PhotonNetwork.Instantiate("Wall", new Vector3(5, 0, 5), Quaternion.Euler(0, 90, 0)));
        // Objects are fingerprinted by name and position and sorted, so reload order doesn't
        // matter.
        string[] objects = Find<MapManager>().objects.Select(o => o.name + o.transform.position).OrderBy(n => n).ToArray();
        Run("key escape", "click Save");
        // The player file sits in a subfolder named after the nickname, so "Karel/inv.dat" is
        // passed as one path part.
        foreach (string file in new[] { "buildings.dat", "map.dat", "mapObjects.dat", "Karel/inv.dat" })
        {
            Assert.True(File.Exists(Save("svet", file)), file);
        }

        Run("click MainMenu", "wait 10");
        Assert.Equal("MainMenu", Scene);
        // Back on MainMenu, no GameManager is expected to remain.
        Assert.Null(Find<GameManager>());
        Run("click SavedGames", "click svet", "wait 5");
        Assert.Equal(objects, Find<MapManager>().objects.Select(o => o.name + o.transform.position).OrderBy(n => n).ToArray());
        Assert.Equal("(5.00, 0.00, 5.00)", Assert.Single(Find<BuildingManager>().buildings).transform.position.ToString());
        Assert.Equal(3, Find<Inventory>().GetItemCount(Scenes.Wood));

        // The loop runs over a copy, since removing objects may change the list.
        foreach (GameObject o in Find<MapManager>().objects.ToArray())
        {
            o.GetComponent<Mineable>().removeObj();
        }
        Run("key escape", "click Save", "click MainMenu", "wait 10", "click SavedGames", "click svet", "wait 5");
        // After saving an empty map, the reload is expected to bring back no objects rather than a
        // new spread.
        Assert.Empty(Find<MapManager>().objects);
    }

    [Fact]
    public void MasterExitWithOthersWaitsForEveryInventoryAndSavesThem()
    {
        NewGame();
        // With two other players present, the master's MainMenu click is expected to ask the
        // others for their inventories.
        Run("room jinde", "player Anna", "player Bob", "key escape", "click MainMenu");
        Assert.Contains("PUN: RPC SaveClients sent to Others", log.ToString());
        GameManager game = Find<GameManager>();
        Inventory inv = Find<Inventory>();
        inv.Add(Scenes.Stone, 4);
        byte[][] bytes = InventorySerialization.SerializeInventoryToBytes(inv).ToArray();
        // The replies are fed in by hand. After the first of two, the scene must still be game.
        game.SaveInvClients(bytes, "Anna");
        Run("wait 2");
        Assert.Equal("game", Scene);
        game.SaveInvClients(bytes, "Bob");
        Run("wait 2");
        // Only after the second reply is the room left and MainMenu loaded, with both inventories
        // written.
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(bytes, InventorySave.LoadInv("svet", "Bob"));
        Assert.True(File.Exists(Save("svet", "Anna", "inv.dat")));
    }

    [Fact]
    public void ClientExitSendsItsInventoryToTheMasterAndDisconnects()
    {
        Program.Start("Loading");
        Run("room cizi", "type JoinName cizi", "click Join", "wait 5", "key escape", "click ClientMainMenu");
        // The client sends its inventory to the master, then leaves the room.
        Assert.Contains("PUN: RPC SaveInvClient sent to MasterClient", log.ToString());
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void EnteringPlayerGetsAFolderUnlessTheNameLeavesTheSave()
    {
        NewGame();
        // A name that climbs out of the save with ".." must get no folder and must be logged as
        // invalid.
        Run("player Anna", "player ../venku");
        Assert.True(Directory.Exists(Save("svet", "Anna")));
        Assert.False(Directory.Exists(Save("venku")));
        Assert.Contains("Neplatné jméno hráče: ../venku", log.ToString());
    }

    [Fact]
    public void HandlersThatOnlyARemotePeerTriggersWorkAsDelivered()
    {
        NewGame();
        Run("player Anna");
        Inventory mine = Find<Inventory>();
        mine.Add(Scenes.Wood, 7);
        byte[][] bytes = InventorySerialization.SerializeInventoryToBytes(mine).ToArray();
        GameManager game = Find<GameManager>();
        // The RPC handler is called directly. The file it writes must load back byte for byte.
        game.SaveInvClient(bytes, "Anna");
        Assert.Equal(bytes, InventorySave.LoadInv("svet", "Anna"));

        PlayerMng master = Find<PlayerMng>();
        master.LoadClient("Anna", 2);
        Assert.Contains("PUN: RPC GetClientInv sent to Anna", log.ToString());
        // A name with ".." is expected to be logged as invalid.
        master.LoadClient("../../x", 2);
        Assert.Contains("Invalid player name: ../../x", log.ToString());
        // Takes the last PlayerMng in EngineHost.Objects as the joined player's copy. Its
        // inventory is then filled from the bytes.
        PlayerMng remote = EngineHost.Objects.Select(go => go.GetComponent<PlayerMng>()).Last(m => m != null);
        remote.GetClientInv(bytes, "Karel");
        Assert.Equal(7, remote.GetComponent<Inventory>().GetItemCount(Scenes.Wood));

        GameObject tree = Find<MapManager>().objects[0];
        tree.GetComponent<Mineable>().removeObj();
        Run("wait 1");
        Assert.False(tree);
        // One frame after removeObj, the tree is gone and 12 objects become 11.
        Assert.Equal(11, Find<MapManager>().objects.Count);

        // Passing the local player as the new master is expected to leave the room and return to
        // MainMenu.
        game.OnMasterClientSwitched(PhotonNetwork.LocalPlayer);
        Run("wait 2");
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void SaveFilesKeepInventoriesAndRefuseUnlistedTypesAndNamesOutsideTheSave()
    {
        NewGame();
        Inventory inv = Find<Inventory>();
        inv.Add(Scenes.Wood, 3);
        inv.Add(Scenes.Stone, 300);
        inv.Remove(Scenes.Wood, 3);
        // Wood is added, fully removed and added again, so the round trip must keep slot
        // positions. Slot 0 is expected to hold wood again.
        inv.Add(Scenes.Wood, 2);
        Inventory copy = new GameObject().AddComponent<Inventory>();
        InventorySerialization.DeserializeInventoryFromBytes(InventorySerialization.SerializeInventoryToBytes(inv), copy);
        // Empty slots compare with a null ID through Item?.ID.
        Assert.Equal(inv.Select(f => (f.Position, f.ItemCount, f.Item?.ID)), copy.Select(f => (f.Position, f.ItemCount, f.Item?.ID)));
        Assert.Equal(0, copy.First().Position);
        Assert.Equal(Scenes.Wood, copy.First().Item.ID);

        // A player name with "../.." must not put a file outside the save.
        InventorySave.SaveInv(new byte[0][], "svet", "../../mimo");
        Assert.False(File.Exists(Path.Combine(data, "mimo", "inv.dat")));

        saving.SaveData("svet", "jine.dat", new Dictionary<string, int>());
        // Loading a Dictionary<string, int> back is expected to throw SerializationException.
        Assert.Throws<SerializationException>(() => saving.LoadData<Dictionary<string, int>>("svet", "jine.dat"));
    }

    [Fact]
    public void ChatDemoLabelsChannelsShowsTheClickedOneWarnsWithoutAppIdAndCarriesSettings()
    {
        Program.Start("DemoChat");
        // The channel button's label is expected to be "Guild", and clicking it selects that
        // channel.
        Assert.Equal("Guild", All("GuildChannel")[0].GetComponentInChildren<UnityEngine.UI.Text>().text);
        Run("click GuildChannel");
        Assert.Equal("Guild", Find<ChatGui>().selectedChannelName);
        ChatAppIdCheckerUI checker = Find<ChatAppIdCheckerUI>();
        // The description is expected to warn while no chat app id is set, and to clear one frame
        // after it is set.
        Assert.Contains("WARNING", checker.Description.text);

        AppSettings settings = PhotonNetwork.PhotonServerSettings.AppSettings;
        settings.AppIdChat = "chat-id";
        settings.FixedRegion = "eu";
        settings.Port = 5058;
        Run("wait 1");
        Assert.Equal("", checker.Description.text);
        Photon.Chat.ChatAppSettings chat = settings.GetChatSettings();
        // GetChatSettings is expected to copy the id, region and port, as a ushort, and to leave
        // Server null.
        Assert.Equal(("chat-id", "eu", (ushort)5058, (string)null), (chat.AppIdChat, chat.FixedRegion, chat.Port, chat.Server));
    }
}
