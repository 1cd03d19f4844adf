// The start's scenes and prefabs, built from the game's real classes with their inspector fields set,
// as Unity would load them. The art is a blank placeholder: boxes for colliders, a flat grid for the terrain.
using System.Collections.Generic;
using System.Linq;
using ItemDatabase;
using Photon.Chat;
using Photon.Chat.Demo;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer numbers whose masks are 1 &lt;&lt; 6 = 64 for the ground and 1 &lt;&lt; 7 = 128 for
    /// buildings. Movement's groundMask and the station's masks below are built from them.
    /// </summary>
    public const int GroundLayer = 6;
    public const int BuildingLayer = 7;
    /// <summary>
    /// These are the same IDs as ItemDB's two entries. Inventory.Add looks every ID up there, and
    /// one missing from it throws.
    /// </summary>
    public const string Wood = "4e1f8c2a9b7d4a6e8c3f5b1d2a7e9c04";
    public const string Stone = "b93a6d1e5c8f4b2a9e7d3c6f1a8b5e20";

    public static void Register()
    {
        // Prefabs come first because the scene builders below load prefabs such as Player and
        // SaveButton from Resources by name.
        Prefabs();
        SceneManager.builders["Loading"] = () =>
        {
            GameObject connect = Obj("ConnectManager");
            connect.AddComponent<ConnectManager>();
            connect.AddComponent<Loading>();
        };
        SceneManager.builders["MainMenu"] = MainMenu;
        SceneManager.builders["game"] = Game;
        SceneManager.builders["DemoChat"] = DemoChat;
    }

    static void MainMenu()
    {
        // One SaveNameHolder serves both menus: CreateOnClick holds it as saveNameHolder and
        // JoinRoom as passManager_obj.
        SaveNameHolder holder = Obj("SaveNameHolder").AddComponent<SaveNameHolder>();
        UIManager ui = Obj("UIManager").AddComponent<UIManager>();
        ui.nickName = Obj("NickName").AddComponent<TMP_InputField>();
        Bind(Obj("SetNickname"), ui, "SetNickname");
        CreateOnClick create = Obj("CreateOnClick").AddComponent<CreateOnClick>();
        create.inputRoom = Obj("RoomName").AddComponent<TMP_InputField>();
        create.saveNameHolder = holder;
        Bind(Obj("Create"), create, "createRoom");
        JoinRoom join = Obj("JoinRoom").AddComponent<JoinRoom>();
        join.joinRoomName = Obj("JoinName").AddComponent<TMP_InputField>();
        join.passManager_obj = holder;
        Bind(Obj("Join"), join, "joinRoom");
        SavedGamesMng saves = Obj("SavedGamesMng").AddComponent<SavedGamesMng>();
        saves.content = Obj("SavesList");
        saves.buttonSave = Prefab("SaveButton");
        Bind(Obj("SavedGames"), saves, "ShowSaves");
    }

    // SpawnPlayer comes first, so the player's Inventory is there when GameManager and the station look for it.
    static void Game()
    {
        SpawnPlayer spawn = Obj("SpawnPlayer").AddComponent<SpawnPlayer>();
        spawn.playerPrefab = Prefab("Player");
        spawn.minX = -3;
        spawn.maxX = 3;
        spawn.minY = 1;
        spawn.maxY = 2;
        GameObject manager = Obj("GameManager");
        // Added in the scene, this PhotonView has no owner, so by the PUN stub's rule IsMine is
        // true only on the master client.
        manager.AddComponent<PhotonView>();
        manager.AddComponent<mapGeneration>().typ1 = new[] { Prefab("Map") };
        manager.AddComponent<BuildingManager>();
        manager.AddComponent<MapManager>();
        GameManager game = manager.AddComponent<GameManager>();
        inputUI ui = Obj("UI").AddComponent<inputUI>();
        ui.roomNameText = Obj("RoomNameText").AddComponent<TextMeshProUGUI>();
        ui.pauseMenu = Obj("PauseMenu");
        // PauseRoomName and the buttons are children of the pause menus, so switching a menu off
        // below hides them too.
        ui.roomNameText2 = Obj("PauseRoomName", ui.pauseMenu).AddComponent<TextMeshProUGUI>();
        Bind(Obj("Save", ui.pauseMenu), game, "Save");
        Bind(Obj("MainMenu", ui.pauseMenu), game, "mainMenu");
        ui.clientPauseMenu = Obj("ClientPauseMenu");
        Bind(Obj("ClientMainMenu", ui.clientPauseMenu), game, "clientMainMenu");
        ui.pauseMenu.SetActive(false);
        ui.clientPauseMenu.SetActive(false);
    }

    static void DemoChat()
    {
        Obj("ChatGui").AddComponent<ChatGui>();
        // Each selector object gets its Label child before ChannelSelector is added and SetChannel
        // is called, e.g. RegionChannel with "Region".
        foreach (string channel in new[] { "Region", "Guild" })
        {
            GameObject selector = Obj(channel + "Channel");
            Obj("Label", selector).AddComponent<Text>();
            selector.AddComponent<ChannelSelector>().SetChannel(channel);
        }
        Obj("AppIdChecker").AddComponent<ChatAppIdCheckerUI>().Description = Obj("Description").AddComponent<Text>();
        ChatAppSettings chat = PhotonNetwork.PhotonServerSettings.AppSettings.GetChatSettings();
        Debug.Log("Chat settings: AppId \"" + chat.AppIdChat + "\", version " + chat.AppVersion + ", region " + (chat.FixedRegion ?? "best") + ", port " + chat.Port);
    }

    static void Prefabs()
    {
        GameObject player = Obj("Player");
        // Inventory and its visualizer sit on the player's root object. Head is 1.6 above the feet
        // and holds the camera that Movement and looking share.
        PhotonView view = player.AddComponent<PhotonView>();
        CharacterController body = player.AddComponent<CharacterController>();
        body.center = new Vector3(0, 1, 0);
        player.AddComponent<Inventory>();
        player.AddComponent<SimpleInventoryVisualizer>();
        GameObject head = Obj("Head", player, 0, 1.6f, 0);
        Camera cam = Obj("Camera", head).AddComponent<Camera>();
        Movement movement = player.AddComponent<Movement>();
        movement.jumpHeight = 1.5f;
        movement.cam = cam;
        movement.character = body;
        movement.ground = Obj("GroundCheck", player).transform;
        // Only layer 6 is in the mask, and that is the layer the Map is put on below.
        movement.groundMask = 1 << GroundLayer;
        player.AddComponent<PlayerMng>().UIDoc = Obj("InventoryUI", player);
        looking look = head.AddComponent<looking>();
        look.playerBody = player.transform;
        look.cam = cam;
        // Spawn sets this view's owner, so IsMine is true only on the local player's own copy.
        look.view = view;
        GameObject axe = Obj("Axe", head, 0.2f, -0.5f, 0.3f);
        axe.AddComponent<PlayerTool>();
        AxeSwing swing = axe.AddComponent<AxeSwing>();
        swing.animator = axe.AddComponent<Animator>();
        // The blade starts at (-0.2, -0.7, -0.3), the rest position AxeSwing sets each frame. A
        // swing moves only z, to 0.8.
        swing.blade = Box(Obj("Blade", axe, -0.2f, -0.7f, -0.3f), Vector3.zero, new Vector3(0.3f, 0.6f, 0.8f)).transform;
        Resources.Add(player);

        GameObject tree = Obj("Tree");
        tree.AddComponent<PhotonView>();
        // The box is 4 high and centred 2 up, so the trunk spans y 0 to 4 above the tree's origin.
        Box(tree, new Vector3(0, 2, 0), new Vector3(1, 4, 1));
        Mine(tree, Mineable.MineType.tree, Wood);
        GameObject stone = Obj("Stone");
        stone.AddComponent<PhotonView>();
        Mine(stone, Mineable.MineType.stone, Stone);
        // The stone's collider is on a child Hitbox: a 1.5 cube resting on the origin (centre 0.75
        // up), which carries CollisionDetection.
        Box(Obj("Hitbox", stone), new Vector3(0, 0.75f, 0), new Vector3(1.5f, 1.5f, 1.5f)).gameObject.AddComponent<CollisionDetection>();
        GameObject water = Obj("Water");
        water.AddComponent<MeshRenderer>();

        GameObject wall = Obj("Wall");
        wall.AddComponent<PhotonView>();
        wall.AddComponent<Rigidbody>();
        GameObject wallBody = Obj("WallBody", wall, 0, 1.5f, 0);
        // Tag "Building" and layer 7 go on the body, not on the root with the Rigidbody. Its
        // trigger box is 4 wide, 3 high and 0.5 deep, and with the body 1.5 up it rests on the
        // root's origin.
        wallBody.tag = "Building";
        wallBody.layer = BuildingLayer;
        wallBody.AddComponent<MeshRenderer>();
        Box(wallBody, Vector3.zero, new Vector3(4, 3, 0.5f)).isTrigger = true;
        Buildable buildable = wallBody.AddComponent<Buildable>();
        buildable.surovina = new List<string> { Wood };
        buildable.pocet = new List<int> { 3 };

        GameObject saveButton = Obj("SaveButton");
        // The SaveButton is bound to SavedGameLoader on its own UIManager. Its Label holds the
        // text that Program.Find matches when a save is clicked by name.
        Bind(saveButton, saveButton.AddComponent<UIManager>(), "SavedGameLoader");
        Obj("Label", saveButton).AddComponent<TextMeshProUGUI>();
        foreach (GameObject prefab in new[] { tree, stone, water, wall, saveButton })
        {
            Resources.Add(prefab);
        }

        GameObject map = Obj("Map");
        map.layer = GroundLayer;
        map.AddComponent<PhotonView>();
        List<Vector3> grid = new List<Vector3>();
        // x and z each run from -50 to 50 in steps of 5, giving 21 values each. The grid therefore
        // has 21 × 21 = 441 vertices, all at height 0 with up normals.
        for (int x = -50; x <= 50; x += 5)
        {
            // AddRange enumerates the Select at once, while x still holds this pass's value. i = 0
            // gives z = -50 and i = 20 gives z = 50.
            grid.AddRange(Enumerable.Range(0, 21).Select(i => new Vector3(x, 0, i * 5 - 50)));
        }
        map.AddComponent<MeshFilter>().mesh = new Mesh { vertices = grid.ToArray(), normals = grid.Select(v => Vector3.up).ToArray() };
        map.AddComponent<MeshRenderer>();
        map.AddComponent<getVertices>();
        // A 100 by 100 box, 1 thick and centred 0.5 down, so its top is at y 0, flush with the
        // grid.
        Box(map, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
        GameObject forest = Obj("Forest", map, 25, 0, 15);
        forest.transform.localScale = new Vector3(30, 10, 30);
        forest.AddComponent<MeshRenderer>().enabled = false;
        fitter fit = forest.AddComponent<fitter>();
        fit.objekty = new List<GameObject> { tree, stone };
        fit.pocetObjektu = 12;
        fit.rozestup = 3;
        fit.noise = 1;
        Rybnik_spawner pond = Obj("Pond", map, -40, 0, -40).AddComponent<Rybnik_spawner>();
        pond.plochaVody = water;
        pond.velikost = new Vector2(30, 20);
        pond.startFrom = new Vector3(-40, 0, -40);
        GameObject station = Obj("Station", map, 0, 0, -10);
        station.AddComponent<PhotonView>();
        buildingStation build = station.AddComponent<buildingStation>();
        // A trigger sphere of radius 3 around the station, which sits 10 along -z from the map's
        // origin.
        build.zone = station.AddComponent<SphereCollider>();
        build.zone.isTrigger = true;
        build.zone.radius = 3;
        build.activKey = "b";
        build.rotate_left = "q";
        build.rotate_right = "e";
        build.test = wall;
        // Building uses layer 6 (the Map) and removing uses layer 7 (WallBody's layer). test is
        // the Wall prefab.
        build.layerBuild = 1 << GroundLayer;
        build.layerRemove = 1 << BuildingLayer;
        GameObject buildCamera = Obj("BuildCamera", station, 0, 25, 0);
        // Placed 25 above the station and turned 90 degrees about x, so it looks straight down. It
        // starts disabled.
        buildCamera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        build.buildView = buildCamera.AddComponent<Camera>();
        build.buildView.enabled = false;
        buildCamera.AddComponent<CharacterController>();
        build.BuildCanv = Obj("BuildCanvas", station);
        Bind(Obj("Build", build.BuildCanv), build, "objectSpawn");
        Bind(Obj("Remove", build.BuildCanv), build, "Remove");
        build.BuildCanv.SetActive(false);
        Resources.Add(map);
    }

    static GameObject Prefab(string name) => (GameObject)Resources.Load(name, typeof(GameObject));

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false, the position set next is local to the parent, or in world
        // space when parent is null.
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Collider Box(GameObject go, Vector3 center, Vector3 size)
    {
        Collider box = go.AddComponent<Collider>();
        box.center = center;
        box.size = size;
        return box;
    }

    static void Mine(GameObject go, Mineable.MineType type, string resource)
    {
        Mineable mineable = go.AddComponent<Mineable>();
        mineable.mineType = type;
        mineable.surovinyID = new List<string> { resource };
    }

    static void Bind(GameObject go, MonoBehaviour target, string method)
    {
        // Only the method's name is stored, so renaming that method is not caught by the compiler.
        Button button = go.AddComponent<Button>();
        button.target = target;
        button.method = method;
    }
}

// Stands in for the axe's swing animation: on the frame the Animator plays "axe" the blade swings out
// in front of the player, and it comes back on the next.
public class AxeSwing : MonoBehaviour
{
    public Animator animator;
    public Transform blade;

    void Update()
    {
        // Compares playedFrame with Time.frameCount, so a play on any earlier frame counts as not
        // swinging.
        bool swinging = animator.playedState == "axe" && animator.playedFrame == Time.frameCount;
        blade.localPosition = new Vector3(-0.2f, -0.7f, swinging ? 0.8f : -0.3f);
    }
}
