/*
 * The game's scenes, made in code (scene files are not written): each builder makes only what that
 * scene's scripts look up by name or tag, or read from the inspector, with placeholder materials
 * named after their fields. Layers: towers and projectiles 6, the bloon's CharacterController 7, its
 * balloon and other parts 0, terrain 8, the monkey player 12, boundaries 2 (which collide with
 * nothing, as the project's collision matrix has it).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Chat.Demo;

/// <summary>
/// Builds every scene of the game from code: RegisterAll hands Engine one builder per scene name,
/// and each builder creates only the objects, components and field values the game's scripts need.
/// Small helpers make named objects, meshes, UI elements and labels, while Fill and Prefab wire
/// public fields by reflection from field names. A level makes its prefabs first: Towers turns
/// towers, projectiles and effigies into assets, then Monkey fills its tower placer through Prefab
/// and Bloon builds the bloon player, and only after that come terrain, spawn points, canvases and
/// controllers. The pending list is shared by Tower, Trap and Towers, and RemoteAvatar hooks every
/// scene load to bring in the other player's avatar.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Towers and traps wait here until Towers has added their shooters, rings and other parts,
    /// then become assets together; the list is cleared afterwards so the next level load starts
    /// empty.
    /// </summary>
    static readonly List<GameObject> pending = new List<GameObject>();

    public static void RegisterAll()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("SingleOrMulti", SingleOrMulti);
        Engine.RegisterScene("LevelSelect", () => Obj("LevelSelect").AddComponent<LevelSelect>());
        Engine.RegisterScene("GameModeSelect", () => Obj("GameModeSelect").AddComponent<GameModeSelect>());
        Engine.RegisterScene("Lobby", Lobby);
        Engine.RegisterScene("RoomLobby", RoomLobby);
        // Level1 to Level5 share one builder, so all five have the same layout.
        for (int i = 1; i <= 5; i++) Engine.RegisterScene("Level" + i, Level);
        Engine.RegisterScene("EffectShowcase", EffectShowcase);
        Engine.RegisterScene("ChatDemo", ChatDemo);
        // Removing before adding leaves a single RemoteAvatar handler even if RegisterAll runs
        // more than once in a process.
        Engine.SceneLoaded -= RemoteAvatar;
        Engine.SceneLoaded += RemoteAvatar;
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, int layer = 0, string tag = null)
    {
        // A null tag becomes "Untagged", so every object carries a valid tag.
        var g = new GameObject(name) { layer = layer, tag = tag ?? "Untagged" };
        // worldPositionStays is false, so the coordinates set next are relative to the parent.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Mesh(GameObject g)
    {
        // Each mesh gets its own material named after the object: "balloon" gets "balloonMat".
        g.AddComponent<MeshRenderer>().material = new Material(g.name + "Mat");
        return g;
    }

    static T UI<T>(string name, GameObject parent = null) where T : Component
    {
        var g = Obj(name, parent);
        g.AddComponent<RectTransform>();
        return g.AddComponent<T>();
    }

    /// <summary>A Text named NAME, or NAME=TEXT to give it a text.</summary>
    static Text Label(string spec, GameObject parent = null)
    {
        // Only the text between the first and second "=" is used: "A=B=C" makes a Text named A
        // showing "B"; with no "=" the text is empty.
        var parts = spec.Split('=');
        var t = UI<Text>(parts[0], parent);
        t.text = parts.Length > 1 ? parts[1] : "";
        return t;
    }

    static GameObject Canvas(string name, params string[] texts)
    {
        var c = Obj(name);
        foreach (var t in texts) Label(t, c);
        return c;
    }

    /// <summary>Sets each public field of type T still null to make(its name).</summary>
    static void Fill<T>(object c, Func<string, T> make) where T : class
    {
        // Only fields of exactly type T are touched, and only while null, so values set before the
        // call survive; a null from make leaves the field null.
        foreach (var f in c.GetType().GetFields().Where(f => f.FieldType == typeof(T) && f.GetValue(c) == null))
            f.SetValue(c, make(f.Name));
    }

    /// <summary>The prefab a field names: XXX2 is XXXLv2; null when there is none.</summary>
    static GameObject Prefab(string field)
    {
        // "BombShooter2" looks for "BombShooterLv2"; the match ignores case, and with no match the
        // default pair's Value is null.
        var key = field.EndsWith("2") ? field.Substring(0, field.Length - 1) + "Lv2" : field;
        return Engine.Prefabs.FirstOrDefault(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
    }

    /// <summary>
    /// Splits camelCase into words, then drops a trailing " Button" or " Text": "StopSearchButton"
    /// becomes "Stop Search", "SearchingForMatchText" becomes "Searching For Match".
    /// </summary>
    static string Words(string name) => Regex.Replace(Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " "), " (Button|Text)$", "");

    static void Camera(GameObject holder, float pitch)
    {
        var c = Obj("Main Camera", holder, tag: "MainCamera");
        // The camera is a child of holder, tilted by pitch degrees about its local x axis.
        c.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
        c.AddComponent<Camera>();
    }

    // ---- menus ----

    static void MainMenu()
    {
        var menu = Obj("MainMenu");
        menu.AddComponent<MainMenuController>();
        menu.AddComponent<GameVersion>();
        // Sounds carries DontDestroy, so on a return to MainMenu it already exists and is not
        // built twice, while the menu object above is rebuilt on each visit.
        if (GameObject.Find("Sounds") != null) return; // kept from an earlier visit
        var sounds = Obj("Sounds");
        sounds.AddComponent<SoundController>();
        sounds.AddComponent<DontDestroy>();
        foreach (var n in new[] { "Pop Sound", "Button Press", "Bomb Sound", "bloonsV1" }) Obj(n, sounds).AddComponent<AudioSource>();
        // Child 3 is "bloonsV1", the fourth made above, and it becomes the looping track.
        var music = sounds.transform.GetChild(3).GetComponent<AudioSource>();
        music.loop = true;
        music.Play();
    }

    static void SingleOrMulti()
    {
        var menu = Obj("SingleOrMulti");
        menu.AddComponent<SingleOrMultiSelect>();
        var c = menu.AddComponent<ConnectToServer>();
        c.usernameInput = UI<InputField>("UsernameInput", menu);
        c.buttonText = Label("MultiplayerButtonText=Multiplayer", menu);
        // The toggles go in as their GameObjects, named Music and Effects like those of the
        // levels' pause menu.
        c.SoundToggle = UI<Toggle>("Music", menu).gameObject;
        c.EffectsToggle = UI<Toggle>("Effects", menu).gameObject;
    }

    static void Lobby()
    {
        var canvas = Obj("LobbyCanvas");
        var m = canvas.AddComponent<MatchmakingLobbyManager>();
        // Each still-null GameObject field becomes a label showing its name in words, so
        // StopSearchButton shows "Stop Search".
        Fill<GameObject>(m, n => Label(n + "=" + Words(n), canvas).gameObject);
        m.roomNameInput = UI<InputField>("RoomNameInput", canvas);
        // All four were made by Fill above and are hidden at load.
        foreach (var g in new[] { m.StopSearchButton, m.SearchingForMatchText, m.SearchingForPrivateMatchPlayerText, m.CancelPrivateMatchButton })
            g.SetActive(false);
    }

    static void RoomLobby()
    {
        var canvas = Obj("RoomLobbyCanvas");
        var m = canvas.AddComponent<LobbyManager>();
        m.lobbyPanel = Obj("LobbyPanel", canvas);
        m.roomInputField = UI<InputField>("RoomInput", m.lobbyPanel);
        m.contentObject = Obj("RoomList", m.lobbyPanel).transform;
        m.roomPanel = Obj("RoomPanel", canvas);
        m.roomName = Label("RoomName", m.roomPanel);
        m.playerItemParent = Obj("PlayerList", m.roomPanel).transform;
        m.playButton = Label("PlayButton=Play", m.roomPanel).gameObject;
        m.levelDropDown = Obj("LevelDropDown", m.roomPanel);
        m.dropDownLabel = Label("DropDownLabel=Monkey Meadow", m.levelDropDown);
        // The lobby panel is visible at load and the room panel is not.
        m.roomPanel.SetActive(false);

        // Room and player items are built as ordinary objects, filled, then made assets and kept
        // in the manager's prefab fields.
        var room = Obj("RoomItem");
        m.roomItemPrefab = room.AddComponent<RoomItem>();
        m.roomItemPrefab.roomName = Label("RoomItemName", room);
        Engine.Asset(room);
        var player = Obj("PlayerItem");
        m.playerItemPrefab = player.AddComponent<PlayerItem>();
        // Each null Text field of PlayerItem gets a child label named after it.
        Fill<Text>(m.playerItemPrefab, n => Label(n, player));
        m.playerItemPrefab.avatarButton = Label("AvatarButton=Change avatar", player).gameObject;
        Engine.Asset(player);
    }

    static void EffectShowcase()
    {
        var show = Obj("EffectShowcase").AddComponent<csShowAllEffect>();
        // Names run Effect01 to Effect52; the "00" format pads single digits.
        show.EffectName = Enumerable.Range(1, 52).Select(i => "Effect" + i.ToString("00")).ToArray();
        // Effect holds one asset transform per name, index for index with EffectName.
        show.Effect = show.EffectName.Select(n =>
        {
            var e = Obj(n);
            e.AddComponent<Animation>();
            e.AddComponent<csParticleMove>();
            e.AddComponent<csAnimationSpin>();
            e.AddComponent<csDestroyEffect>();
            return Engine.Asset(e).transform;
        }).ToArray();
        show.Text1 = Label("EffectLabel");
    }

    static void ChatDemo()
    {
        var gui = Obj("ChatPanel").AddComponent<ChatGui>();
        gui.CurrentChannelText = Label("CurrentChannelText", gui.gameObject);
        foreach (var channel in new[] { "Region", "General" })
        {
            // One selector per channel, carrying the channel's name and a label showing it.
            var selector = Obj(channel).AddComponent<ChannelSelector>();
            selector.Channel = channel;
            Label(channel + "Label=" + channel, selector.gameObject);
        }
        var checker = Obj("ChatAppIdChecker").AddComponent<ChatAppIdCheckerUI>();
        checker.Description = Label("Description", checker.gameObject);
    }

    // ---- levels ----

    static void Level()
    {
        // Layer 2 ignores all 32 layers, itself included.
        for (int i = 0; i < 32; i++) Physics.IgnoreLayerCollision(2, i);
        // Order matters: Towers makes the assets Monkey fills its placer from, and the Bloon made
        // here becomes an asset, while the second Bloon below is a scene object.
        Towers();
        var monkeyPrefab = Monkey();
        var bloonPrefab = Engine.Asset(Bloon());

        // A 200x1x200 box centred at y -0.5, so the ground's top is at y 0 on layer 8, the layer
        // the monkey's placer mask selects.
        Obj("Terrain", y: -0.5f, layer: 8).AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
        foreach (var (name, width, length) in new[] { ("TerrainBoundaries", 60f, 60f), ("MonkeyBoundaries", 8f, 26f) })
        {
            // Each boundary is a parent with a trigger box child at z 10 on layer 2: the terrain
            // box spans x -30..30 and z -20..40, the monkey box x -4..4 and z -3..23.
            var box = Obj(name + "Box", Obj(name), 0, 0, 10, 2).AddComponent<BoxCollider>();
            box.size = new Vector3(width, 10, length);
            box.isTrigger = true;
        }
        Obj("StartPoint");
        var end = Obj("EndPoint", z: 20);
        var trigger = end.AddComponent<BoxCollider>();
        trigger.center = new Vector3(0, 2, 0);
        // Around EndPoint at z 20 this trigger spans x -3..3, y 0..4 and z 19..21.
        trigger.size = new Vector3(6, 4, 2);
        trigger.isTrigger = true;
        // RoundController's GameObject fields get the prefabs their names point to through Prefab.
        Fill<GameObject>(end.AddComponent<RoundController>(), Prefab);
        Obj("Towers");
        // Ten spawn points alternate sides, even i on negative x, at distance 12, 14 or 16 by i
        // mod 3 and z from 2 to 20; i = 4 gives (-14, 0, 10).
        for (int i = 0; i < 10; i++) Obj("SpawnPoint", null, (i % 2 == 0 ? -1 : 1) * (12 + i % 3 * 2), 0, 2 + 2 * i, tag: "SpawnPoint");
        // 0.5 is exact in float, so z reaches 16 exactly: 21 rows of 3, 63 points in all.
        for (float z = 6; z <= 16; z += 0.5f)
            for (int x = -1; x <= 1; x++) Obj("ConsumableSpawnPoint", null, x, 0, z, tag: "ConsumableSpawnPoint");
        Obj("SunAvatarSpawn", null, 10, 0, 10);
        Obj("SunGodSpawn", null, -10, 0, 10);
        Obj("Directional Light").AddComponent<findSunPos>().transform.rotation = Quaternion.Euler(50, -30, 0);
        Bloon();
        Obj("3rdPersonCm");

        var gameUI = Canvas("GameUI", "RoundCountText", "DollarsText", "LivesCount", "EToUpgrade=(E) Upgrades",
            "BloonTimeRemaining", "BloonTimeRemainingText=Time left:");
        foreach (var n in new[] { "Coin", "Heart", "IceOverlay", "GlueOverlay" }) UI<Image>(n, gameUI);
        var shop = Canvas("ShopCanvas");
        // Four rows of four labels, e.g. SpeedStatDescription, SpeedButtonPriceText,
        // SpeedBoostQuantity and SuperSpeedUpgradeButtonText; UpgradeShop is added only once they
        // exist.
        foreach (var (stat, ability, button) in new[] { ("Speed", "SpeedBoost", "SuperSpeed"), ("Health", "Fortification", "Fortification"),
            ("Regrow", "RegrowAmp", "RegrowAmp"), ("MOAB", "EMP", "EMP") })
            foreach (var n in new[] { stat + "StatDescription", stat + "ButtonPriceText", ability + "Quantity", button + "UpgradeButtonText" }) Label(n, shop);
        shop.AddComponent<UpgradeShop>();
        var pause = Obj("PauseMenuCanvas");
        UI<Toggle>("Music", pause);
        UI<Toggle>("Effects", pause);
        var endCanvas = Canvas("EndCanvas", "EndText");
        var freePlay = Canvas("FreePlayCanvas", "FreePlayText=Round 21: keep playing in free play?");
        var consumables = Obj("ConsumablesCanvas");
        foreach (var n in new[] { "SpeedBoostAvailability", "RegenBoostAvailability", "FortificationAvailability" }) UI<Image>(n, consumables);
        Canvas("MultiplayerSharedCanvas", "MultiplayerRoundTimer", "MultiplayerRoundDescription");

        var events = Obj("EventSystem");
        events.AddComponent<UIController>();
        var cursor = events.AddComponent<CursorController>();
        cursor.endScreen = endCanvas;
        cursor.pauseMenu = pause;
        cursor.shopUI = shop;
        cursor.freePlayUI = freePlay;
        events.AddComponent<PauseMenu>().PauseMenuCanvas = pause;
        events.AddComponent<InactivityListener>();
        events.AddComponent<StatResetter>();
        events.AddComponent<IgnoreCollisionBetweenPlayers>();
        // Index 0 is the monkey and 1 the bloon; RemoteAvatar picks by this order.
        events.AddComponent<MultiplayerController>().playerPrefabs = new[] { monkeyPrefab, bloonPrefab };
    }

    /// <summary>The bloon player, for the scene and as the prefab "Player".</summary>
    static GameObject Bloon()
    {
        var p = Obj("Player", layer: 7);
        // The CharacterController sits on the layer-7 root; the parts below stay on layer 0.
        p.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        var disable = p.AddComponent<BloonDisableScripts>();
        disable.playerMove = p.AddComponent<PlayerMove>();
        var health = disable.playerHealth = p.AddComponent<PlayerHealth>();
        p.AddComponent<BloonAbilityController>();
        p.AddComponent<MultiplayerRoundController>();
        p.AddComponent<MultiplayerUIController>();
        p.AddComponent<MultiplayerRoundStartTrigger>();
        p.AddComponent<PhotonView>();
        p.AddComponent<PhotonTransformView>();

        health.bloon = Mesh(Obj("balloon", p, 0, 1, 0));
        var capsule = health.bloon.AddComponent<CapsuleCollider>();
        capsule.radius = 0.5f;
        capsule.height = 1;
        foreach (var n in new[] { "heartBloon", "moab", "bfb", "zomg", "NormalBloonFortification", "HeartBloonFortification",
            "MOABFortification", "BFBFortification", "ZOMGFortification", "glueBloonOverlay", "glueHeartBloonOverlay" })
        {
            var part = Mesh(Obj(n, p, 0, 1, 0));
            // The part is stored only when PlayerHealth has a public field of that name; otherwise
            // it stays a plain child.
            typeof(PlayerHealth).GetField(n)?.SetValue(health, part);
        }
        // Needs moab, bfb and zomg set by the loop above; the boxes grow with i: 2x2x3, 3x3x4,
        // 4x4x5.
        var turns = new[] { health.moab, health.bfb, health.zomg }.Select((m, i) =>
        {
            m.AddComponent<BoxCollider>().size = new Vector3(2 + i, 2 + i, 3 + i);
            var turn = m.AddComponent<MOABTurn>();
            turn.rotationSpeed = 5;
            return turn;
        }).ToArray();
        // disable receives the turns of moab and bfb.
        disable.moabTurn1 = turns[0];
        disable.moabTurn2 = turns[1];
        health.balloonPop = Obj("BalloonPop", p, 0, 1, 0);
        health.balloonPop.AddComponent<ParticleSystem>();
        health.balloonPop.AddComponent<ParticleSystemRenderer>();
        foreach (var n in new[] { "RegenEffect", "SpeedBoostEffect", "EMPParticles" }) Obj(n, p, 0, 1, 0).AddComponent<ParticleSystem>();
        // Runs after the parts exist and fills only Material fields still null, each with a
        // material named after its field.
        Fill<Material>(health, n => new Material(n));
        // Camera holder 3 up and 6 behind the bloon.
        disable.bloonCM = Obj("BloonCam", p, 0, 3, -6);
        Camera(disable.bloonCM, 20);
        return p;
    }

    /// <summary>The monkey player prefab "MonkeyPlayer"; build the towers and effigies first.</summary>
    static GameObject Monkey()
    {
        var m = Obj("MonkeyPlayer", layer: 12);
        var disable = m.AddComponent<MonkeDisableScripts>();
        disable.MonkeyCharacterController = m.AddComponent<CharacterController>();
        disable.MonkeyCharacterController.center = new Vector3(0, 1, 0);
        disable.MonkeyControllerCode = m.AddComponent<MonkeyPlayerController>();
        disable.MonkeyControllerCode.animator = m.AddComponent<Animator>();
        disable.MonkeyUIController = m.AddComponent<MonkeyUIController>();
        // One TowerPlacer is shared by disable and the UI controller.
        var placer = disable.towerPlacer = disable.MonkeyUIController.towerPlacer = m.AddComponent<TowerPlacer>();
        placer.view = m.AddComponent<PhotonView>();
        disable.transformView = m.AddComponent<PhotonTransformView>();
        disable.animatorView = m.AddComponent<PhotonAnimatorView>();
        m.AddComponent<MultiplayerRoundController>();
        m.AddComponent<MultiplayerUIController>();
        placer.monkeyTransform = m.transform;
        // 1 << 8 is 256, selecting layer 8 alone, the terrain's.
        placer.terrainMask = 1 << 8;
        Fill<Material>(placer, n => new Material(n));
        // Tower and effigy fields are filled by name, so Towers must already have run; a field
        // with no matching prefab stays null.
        Fill<GameObject>(placer, Prefab);
        disable.MonkeyCM = Obj("MonkeyCam", m, 0, 3, -5);
        Camera(disable.MonkeyCM, 17);
        disable.MonkeyCanvas = Canvas("MonkeyCanvas", "Current Tower Text", "Controls Text", "BloonLivesCount", "BloonLivesText=Bloon Lives:");
        // The canvas is made at the root and then moved under the monkey.
        disable.MonkeyCanvas.transform.SetParent(m.transform);
        return Engine.Asset(m);
    }

    // ---- tower, projectile, effigy and boss prefabs ----

    static GameObject Projectile<T>(string name, Action<T> init = null) where T : MonoBehaviour
    {
        // Layer 6, shared with towers; a 0.3 trigger cube with a Rigidbody.
        var g = Obj(name, layer: 6);
        g.AddComponent<Rigidbody>();
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(0.3f, 0.3f, 0.3f);
        box.isTrigger = true;
        var script = g.AddComponent<T>();
        // init configures the script before the object becomes an asset.
        init?.Invoke(script);
        return Engine.Asset(g);
    }

    /// <summary>A tower root (no collider) with its fire point as first child; made an asset by Towers.</summary>
    static GameObject Tower(string name, int cost, string tag = null)
    {
        var t = Mesh(Obj(name, layer: 6, tag: tag));
        // FirePoint is child 0, which Shooter takes as the default fire point; rings and planes
        // added later come after it.
        Obj("FirePoint", t, 0, 1, 0.5f);
        t.AddComponent<TowerCost>().Cost = cost;
        t.AddComponent<EMPlistener>();
        pending.Add(t);
        return t;
    }

    static GameObject Trap(string name, int cost, string tag = null)
    {
        var t = Mesh(Obj(name, tag: tag));
        // A flat trigger 2 wide, reaching from y 0 to 0.5 (centre 0.25).
        var box = t.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.25f, 0);
        box.size = new Vector3(2, 0.5f, 2);
        box.isTrigger = true;
        t.AddComponent<TowerCost>().Cost = cost;
        t.AddComponent<EMPlistener>();
        // Unlike towers, traps stay on layer 0 and get EndOfRoundDestroy.
        t.AddComponent<EndOfRoundDestroy>();
        pending.Add(t);
        return t;
    }

    static T Shooter<T>(GameObject on, GameObject projectile, float rate = 1.5f, float speed = 30, Transform fire = null) where T : MonoBehaviour
    {
        var s = on.AddComponent<T>();
        fire = fire ?? on.transform.GetChild(0);
        // Each value is set only when T has a public field of that name; firePoint and fireOrigin
        // both get the same transform.
        foreach (var (f, v) in new (string, object)[] { ("projectile", projectile), ("firePoint", fire), ("fireOrigin", fire),
            ("projectileSpeed", speed), ("fireRate", rate), ("RotationSpeed", 5f), ("range", 20f) })
            typeof(T).GetField(f)?.SetValue(s, v);
        return s;
    }

    /// <summary>An animation event: while the bool is true (or once per trigger) method is sent.</summary>
    static GameObject Anim(GameObject g, string parameter, string method, float interval)
    {
        g.AddComponent<Animator>().AddEvent(parameter, method, interval);
        return g;
    }

    /// <summary>n fire points at radius 0.5 around c, in the parent's local xz plane (xy when upright).</summary>
    static void Ring(GameObject parent, Vector3 c, int n, bool upright = false)
    {
        for (int i = 0; i < n; i++)
        {
            // The angle step is 2π/n; with n = 8, i = 2 gives u 0 and v 0.5, so a flat ring puts
            // that point 0.5 along z, an upright one 0.5 along y.
            float u = Mathf.Cos(i * 2 * Mathf.PI / n) * 0.5f, v = Mathf.Sin(i * 2 * Mathf.PI / n) * 0.5f;
            Obj("FirePoint" + i, parent, c.x + u, c.y + (upright ? v : 0), c.z + (upright ? 0 : v));
        }
    }

    static void Towers()
    {
        // One Explosion asset is shared by every bomb, including the cluster's small bombs.
        var explosion = Obj("Explosion");
        explosion.AddComponent<ParticleSystem>();
        explosion.AddComponent<DestroyWithDelay>();
        Engine.Asset(explosion);
        var dart = Projectile<Dart>("dart");
        var plasma = Projectile<PlasmaBall>("PlasmaBall");
        var smol = Projectile<Bomb>("SmolBomb", b => b.explosion = explosion);

        Shooter<DartMonkey>(Anim(Tower("DartMonkey", 300, "Lv1Tower"), "isShooting", "ShootDart", 1), dart);
        Shooter<Lv2DartMonkey>(Anim(Tower("DartMonkeyLv2", 300), "isShooting", "ShootDart", 0.7f), dart);
        Shooter<BombShooter>(Tower("BombShooter", 300, "Lv1Tower"), Projectile<Bomb>("Bomb", b => b.explosion = explosion), 2);
        Shooter<BombShooter>(Tower("BombShooterLv2", 500), Projectile<ClusterBomb>("ClusterBomb", b => { b.explosion = explosion; b.smolBomb = smol; }), 2);
        var tacks = Tower("TackShooter", 300, "Lv1Tower");
        // The ring is added after FirePoint, so Shooter's default child 0 is still FirePoint.
        Ring(tacks, new Vector3(0, 1, 0.5f), 8);
        Shooter<TackShooter>(tacks, Projectile<Dart>("Tack", d => d.gameObject.AddComponent<DestroyTackAfterTime>()), 1, 40);
        var blades = Tower("TackShooterLv2", 1000);
        var hub = Obj("FireOrigin", blades, 0, 1, 0);
        hub.transform.localRotation = Quaternion.Euler(-90, 0, 0); // local z up: its ring turns level
        Obj("Hub", hub);
        Ring(hub, Vector3.zero, 8, true);
        // Blades fire from the hub, passed explicitly as the fire transform.
        Shooter<BladeShooter>(blades, Projectile<Blade>("Blade"), 1, 30, hub.transform);
        foreach (var (name, cost, tag) in new[] { ("IceMonkey", 300, "Lv1Tower"), ("IceMonkeyLv2", 1000, "SlowingObject") })
        {
            var ice = Anim(Tower(name, cost, tag), "Attack", "PlayIceParticles", 0);
            // Ice towers get no projectile; their attack is the IceWave particles.
            Shooter<IceMonkey>(ice, null, 2).IceWave = Obj("IceWave", ice, 0, 1, 0).AddComponent<ParticleSystem>();
            if (tag == "SlowingObject") ice.AddComponent<ArcticWind>();
        }
        // Raises range above the 20 that Shooter sets.
        Shooter<SuperMonkey>(Anim(Tower("SuperMonkey", 2400, "Lv1Tower"), "isShooting", "ShootDart", 0.5f), plasma).range = 30;
        Shooter<SuperMonkey>(Anim(Tower("SuperMonkeyLv2", 3000), "isShooting", "ShootDart", 0.25f), plasma).range = 30;
        foreach (var (name, cost, tag, points) in new[] { ("Ace", 300, "Lv1Tower", 8), ("AceLv2", 500, null, 16) })
        {
            var ace = Tower(name, cost, tag);
            // The plane is a layer-6 child 10 to the side; its MonkeyAce gets the tower root as
            // Target and the plane as fire transform.
            var plane = Obj("Plane", ace, 10, 1, 0, 6);
            Obj("Propeller", plane).AddComponent<AcePropeller>();
            Ring(plane, Vector3.zero, points);
            var flight = Shooter<MonkeyAce>(plane, dart, 2, 30, plane.transform);
            flight.Target = ace.transform;
            flight.ElevationOffset = 1;
            // The plane gets its own EMPlistener beside the tower root's.
            plane.AddComponent<EMPlistener>();
        }
        Shooter<GlueGunner>(Tower("GlueGunner", 600, "Lv1Tower"), Projectile<GlueProjectile>("Glue"), 2);
        Shooter<GlueGunner>(Tower("GlueGunnerLv2", 600), Projectile<GlueProjectile>("CorrosiveGlue", g => g.isCorrosive = true), 2);
        // The Sentry tower also goes through pending and is the object each Engineer spawner
        // references.
        var sentry = Anim(Tower("Sentry", 0), "isShooting", "ShootDart", 1);
        Shooter<DartMonkey>(sentry, dart).gameObject.AddComponent<Sentry>();
        foreach (var (name, cost, tag, limit) in new[] { ("Engineer", 800, "Lv1Tower", 2), ("EngineerLv2", 1000, null, 4) })
        {
            var spawner = Tower(name, cost, tag).AddComponent<SentrySpawner>();
            spawner.Sentry = sentry;
            spawner.SentryLimit = limit;
        }
        Shooter<SunAvatar>(Tower("SunAvatar", 0), plasma, 1);
        Shooter<SunTemple>(Tower("SunTemple", 0), plasma, 0.5f);
        Shooter<TrueSunGod>(Tower("SunGod", 0), Projectile<TrueSunProj>("SunBolt"), 0.5f);
        var spikes = Trap("RoadSpikes", 250);
        for (int i = 0; i < 5; i++) Mesh(Obj("Spike" + i, spikes, i * 0.4f - 0.8f));
        spikes.AddComponent<RoadSpikes>();
        Trap("MonkeyGlue", 100, "SlowingObject").AddComponent<ArcticWind>().isGlue = true;
        // Every tower and trap is complete at this point, so each becomes an asset now.
        foreach (var t in pending) Engine.Asset(t);
        pending.Clear();
        // One object per TowerPlacer field ending in Effigy, named as that field, so Prefab finds
        // it when Monkey fills the placer.
        foreach (var f in typeof(TowerPlacer).GetFields().Where(f => f.Name.EndsWith("Effigy"))) Engine.Asset(Mesh(Obj(f.Name)));
        Engine.Asset(Obj("SpawnPoint", tag: "SpawnPoint"));
    }

    /// <summary>In a room of two, the other player's avatar arrives a frame after the level loads.</summary>
    static void RemoteAvatar()
    {
        var controller = UnityEngine.Object.FindObjectOfType<MultiplayerController>();
        // Runs on every scene load but acts only where a MultiplayerController exists and the room
        // holds exactly two players.
        if (controller == null || PhotonNetwork.CurrentRoom == null || PhotonNetwork.CurrentRoom.PlayerCount != 2) return;
        bool master = PhotonNetwork.IsMasterClient;
        // On the master client the other player gets the bloon (index 1) at StartPoint, otherwise
        // the monkey at EndPoint; Level builds both points.
        var prefab = controller.playerPrefabs[master ? 1 : 0].name;
        var at = GameObject.Find(master ? "StartPoint" : "EndPoint").transform.position;
        // Prefab name and position are read now; only the instantiation is deferred.
        Engine.Later(() => PhotonRemote.Instantiate(prefab, at, Quaternion.identity));
    }
}
