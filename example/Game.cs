// The start: plays the engine's part for src/. It builds the objects that the three scenes and
// their prefabs would hold, boots src/SceneManager.cs, runs the frames, takes typed commands as
// the player's input and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Source;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Root objects that Make has left inactive; WakeAll activates them together and empties the
    /// list, so each scene builder ends with a call to it.
    /// </summary>
    static readonly List<GameObject> unwoken = new List<GameObject>();
    /// <summary>
    /// Prefab handles set once by MakePrefabs. The scene builders copy them into component fields,
    /// so MakePrefabs must run before any scene is built, as Boot arranges.
    /// </summary>
    static GameObject player, planet, projectile, bar, star, shipIcon, planetIcon, row;

    public static void Main()
    {
        // Invariant culture makes float.Parse in Command accept a point as the decimal mark, and
        // makes the F2 and F1 formats print one, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Boot();
        // One frame runs before any input, so the boot object's Start has run and the scenes are
        // in place when the first command arrives.
        Engine.Step(1f / 60);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Command(line);
    }

    /// <summary>
    /// Fills the scene table, makes the prefabs and the boot object that carries src's SceneManager,
    /// as the first scene would; its Start loads the three scenes in the first frame.
    /// </summary>
    public static void Boot()
    {
        // Reset comes first, so calling Boot again drops every object of the previous game and
        // sets the clock back to zero.
        Engine.Reset();
        UnityEngine.SceneManagement.SceneManager.scenes["Multiplayer"] = Multiplayer;
        UnityEngine.SceneManagement.SceneManager.scenes["SampleScene"] = SampleScene;
        UnityEngine.SceneManagement.SceneManager.scenes["SampleScene2"] = SampleScene2;
        MakePrefabs();
        Make("Boot", null, typeof(SceneManager));
        WakeAll();
    }

    /// <summary>
    /// A root object is made inactive and wakes in WakeAll, once its fields are set as the inspector
    /// would; a child follows its parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var made = new GameObject(name, components.Where(type => type == typeof(RectTransform)).ToArray());
        made.SetActive(false);
        made.transform.parent = parent;
        foreach (Type type in components.Where(type => type != typeof(RectTransform))) made.AddComponent(type);
        // A root waits in unwoken. A child is switched on at once but still runs only when its
        // root does. Prefab parts hang under the inactive Prefabs root, which never joins unwoken,
        // so they stay asleep.
        if (parent == null) unwoken.Add(made);
        else made.SetActive(true);
        return made;
    }

    static void WakeAll()
    {
        foreach (GameObject made in unwoken) made.SetActive(true);
        unwoken.Clear();
    }

    /// <summary>
    /// Writes a private or public instance field by name through reflection, as the inspector
    /// would. The name must match src's field exactly, spelling included, or GetField gives null
    /// and SetValue throws NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// The prefabs sit under one inactive root: they neither wake nor are found, while their copies are live.
    /// </summary>
    static void MakePrefabs()
    {
        Transform root = new GameObject("Prefabs").transform;
        root.gameObject.SetActive(false);
        // The projectile comes first because MakeShip reads it for each ship's projectilePrefab
        // and would throw on a null projectile.
        projectile = Make("Projectile", root, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ShipProjectile));
        projectile.GetComponent<CircleCollider2D>().radius = 0.1f;
        // Green is the network player prefab: NetworkManager gets it in Multiplayer, and only this
        // ship has NetworkObject and ClientNetworkTransform.
        player = MakeShip("Green", Color.green, new Vector3(0f, -9f, 0f), root, typeof(NetworkObject), typeof(ClientNetworkTransform));

        planet = Make("Planet", root, typeof(SpriteRenderer), typeof(PlanetController), typeof(Health), typeof(Gravity));
        planet.tag = "Planet";
        Set(planet.GetComponent<PlanetController>(), "_spriteRenderer", planet.GetComponent<SpriteRenderer>());
        // The planet has two circles: a solid one of radius 0.5 and a trigger of radius 3. Both
        // scale with localScale, and the engine skips pairs on one object, so the two never touch
        // each other.
        planet.AddComponent<CircleCollider2D>().radius = 0.5f;
        // At scale 1, a ship of radius 0.4 is inside the trigger within 0.4 + 3 = 3.4 units of the
        // centre, and it hits the solid circle within 0.4 + 0.5 = 0.9.
        CircleCollider2D trigger = planet.AddComponent<CircleCollider2D>();
        trigger.radius = 3f;
        trigger.isTrigger = true;
        // Show takes the planet's first child and reads the planet's name from its TextMeshPro, so
        // this label must stay the first child.
        Make("Label", planet.transform, typeof(TextMeshPro), typeof(testName));

        bar = Make("Bar", root, typeof(SpriteRenderer));
        star = Make("Star", root, typeof(SpriteRenderer));
        shipIcon = Make("ShipIcon", root, typeof(RectTransform));
        shipIcon.tag = "ShipIcon";
        planetIcon = Make("PlanetIcon", root, typeof(RectTransform));
        row = Make("Row", root, typeof(PlayerScore));
        row.GetComponent<PlayerScore>().playerNameText = Make("Name", row.transform, typeof(Text)).GetComponent<Text>();
        row.GetComponent<PlayerScore>().playerScoreText = Make("Score", row.transform, typeof(Text)).GetComponent<Text>();
    }

    static GameObject MakeShip(string id, Color color, Vector3 position, Transform parent, params Type[] more)
    {
        GameObject ship = Make(id, parent, new[] { typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Health),
            typeof(MultiplayerEventSystem), typeof(Ship), typeof(PlanetConqueror) }.Concat(more).ToArray());
        ship.tag = "Ship";
        ship.transform.position = position;
        ship.GetComponent<CircleCollider2D>().radius = 0.4f;
        Set(ship.GetComponent<Ship>(), "projectilePrefab", projectile.GetComponent<ShipProjectile>());
        // The player id is what FindShip and the steer, thrust, brake and fire commands match on,
        // and what Show prints.
        Set(ship.GetComponent<Ship>(), "_playerInfo", new PlayerInfo { playerId = id, playerColor = color });
        Set(ship.GetComponent<PlanetConqueror>(), "Player", ship.GetComponent<Ship>());
        return ship;
    }

    static void Multiplayer()
    {
        // In the stub NetworkManager, StartHost copies this prefab and marks it as the local
        // player, so the Green ship appears only after a host command.
        Make("NetworkManager", null, typeof(NetworkManager)).GetComponent<NetworkManager>().PlayerPrefab = player;
        NetworkUI ui = Make("NetworkUI", null, typeof(NetworkUI)).GetComponent<NetworkUI>();
        // The names Host and Client are what Click looks for after Command capitalises host and
        // client.
        Set(ui, "startHostButton", Make("Host", ui.transform, typeof(Button)).GetComponent<Button>());
        Set(ui, "startClientButton", Make("Client", ui.transform, typeof(Button)).GetComponent<Button>());
        Make("Network Camera", null, typeof(Camera), typeof(NetworkCameraPlayerFollower)).transform.position = new Vector3(0f, 0f, -10f);
        WakeAll();
    }

    /// <summary>
    /// In this order, so that the score list listens before the ships start.
    /// </summary>
    static void SampleScene()
    {
        Make("GameState", null, typeof(GameStateNB)).tag = "GameState";
        PlayersScoreList list = Make("PlayersScoreList", null, typeof(PlayersScoreList)).GetComponent<PlayersScoreList>();
        Set(list, "PlayerScorePrefab", row.GetComponent<PlayerScore>());
        Set(list, "FinalScoreText", Make("FinalScoreText", null, typeof(Text)).GetComponent<Text>());
        Make("Time", null, typeof(Text), typeof(TimeState));
        GameObject menu = Make("Menu", null, typeof(PlayerSpawner));
        Set(menu.GetComponent<PlayerSpawner>(), "menu", menu);
        // The Start button under Menu calls StartGame, and the start command reaches it by the
        // name Start.
        Make("Start", menu.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(menu.GetComponent<PlayerSpawner>().StartGame);
        GameObject container = Make("Planets", null);
        UniverseController universe = Make("Universe", null, typeof(UniverseController)).GetComponent<UniverseController>();
        Set(universe, "Cointainer", container);
        universe.PlanetPrefab = planet;
        Set(Make("UniverseLimiter", null, typeof(UniverseLimiter)).GetComponent<UniverseLimiter>(), "BarLimitPrefab", bar);
        // Red and Blue stand 3 units to either side of the Green spawn point at (0, -9), and the
        // main camera follows Red.
        GameObject red = MakeShip("Red", Color.red, new Vector3(-3f, -9f, 0f), null);
        MakeShip("Blue", Color.blue, new Vector3(3f, -9f, 0f), null);
        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(CameraPlayerFollower));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.GetComponent<CameraPlayerFollower>().playerTransform = red.transform;
        WakeAll();
    }

    static void SampleScene2()
    {
        Set(Make("Galaxy", null, typeof(RandomGalaxyGenerator)).GetComponent<RandomGalaxyGenerator>(), "starPrefab", star);
        MapView map = Make("MapView", null, typeof(MapView)).GetComponent<MapView>();
        RectTransform panel = Make("MapPanel", map.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        panel.sizeDelta = new Vector2(200f, 200f);
        Set(map, "mapPanel", panel);
        Set(map, "shipIconPrefab", shipIcon.GetComponent<RectTransform>());
        Set(map, "planetIconPrefab", planetIcon.GetComponent<RectTransform>());
        WakeAll();
    }

    /// <summary>
    /// A click reaches only a button that is on screen.
    /// </summary>
    public static void Click(string button)
    {
        // The match is on the exact, case-sensitive object name, and the first match wins when
        // names repeat.
        Button shown = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == button);
        if (shown == null) Console.WriteLine("The " + button + " button isn't shown");
        else shown.onClick.Invoke();
    }

    public static Ship FindShip(string id) => Object.FindObjectsOfType<Ship>().FirstOrDefault(s => s.GetPlayerInfo().playerId == id);

    /// <summary>
    /// One command a line, as the player's keys, stick and clicks would give them.
    /// </summary>
    public static void Command(string line)
    {
        // Empty entries are dropped, so repeated spaces don't shift the words. A blank line leaves
        // no first word and returns without a message.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "host":
                case "client":
                case "start":
                    // Capitalises the first letter to match the button's name: host becomes Host,
                    // and start becomes Start.
                    Click(char.ToUpper(words[0][0]) + words[0].Substring(1));
                    return;
                case "wait":
                    // Runs the given seconds rounded to whole 60 Hz frames: wait 0.5 gives 30
                    // frames, while wait 0.005 rounds to 0 and runs none.
                    Engine.Run(float.Parse(words[1]));
                    return;
                case "show":
                    Show();
                    return;
                case "steer":
                case "thrust":
                case "brake":
                case "fire":
                    Drive(words);
                    return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
        }
        // Reached by an unknown first word, and also by a missing argument or a number that
        // float.Parse rejects, whose exceptions are caught above.
        Console.WriteLine("Unknown command: " + line);
    }

    static void Drive(string[] words)
    {
        // A missing id throws IndexOutOfRangeException, which Command catches and reports as an
        // unknown command.
        Ship ship = FindShip(words[1]);
        if (ship == null)
        {
            Console.WriteLine("No ship has the id " + words[1]);
            return;
        }
        if (words[0] == "fire")
        {
            ship.Fire();
            return;
        }
        // The parsed number is boxed into the context, which can then be read back only as a
        // float, as a stick value would be: thrust Red 1 gives 1.
        var stick = new InputAction.CallbackContext(float.Parse(words[2]));
        if (words[0] == "steer") ship.Steer(stick);
        else if (words[0] == "thrust") ship.Accelerate(stick);
        else ship.Brake(stick);
    }

    static string At(Transform transform) => $"({transform.position.x:F2}, {transform.position.y:F2})";

    static int Count<T>(string name) where T : Component => Object.FindObjectsOfType<T>().Count(c => c.name == name);

    /// <summary>
    /// The stand-in's renderer: what a player would see, one line an object.
    /// </summary>
    public static void Show()
    {
        Text[] texts = Object.FindObjectsOfType<Text>();
        // First throws InvalidOperationException if no Text has the name, so this line needs the
        // SampleScene texts to exist.
        Console.WriteLine("time: " + texts.First(t => t.name == "Time").text + " | message: " + texts.First(t => t.name == "FinalScoreText").text);
        foreach (PlayerScore score in Object.FindObjectsOfType<PlayerScore>())
        {
            Console.WriteLine($"score row: {score.playerNameText.text} {score.playerScoreText.text}");
        }
        foreach (Ship ship in Object.FindObjectsOfType<Ship>())
        {
            Console.WriteLine($"ship {ship.GetPlayerInfo().playerId}: at {At(ship.transform)}, rotation {ship.GetComponent<Rigidbody2D>().rotation:F1}, health {ship.GetComponent<Health>().GetHealth()}");
        }
        foreach (PlanetController p in Object.FindObjectsOfType<PlanetController>())
        {
            // The planet's first child is the label made in MakePrefabs, and its TextMeshPro text
            // names the planet on this line.
            string label = p.transform.Cast<Transform>().First().GetComponent<TextMeshPro>().text;
            Console.WriteLine($"planet {label}: at {At(p.transform)}, scale {p.transform.localScale.x:F2}, owner {p.GetPlanetOwner().playerId}, health {p.GetComponent<Health>().GetHealth()}");
        }
        Console.WriteLine($"map: {Count<RectTransform>("ShipIcon")} ship icons, {Count<RectTransform>("PlanetIcon")} planet icons");
        foreach (Camera camera in Object.FindObjectsOfType<Camera>()) Console.WriteLine($"camera {camera.name}: at {At(camera.transform)}");
        NetworkManager network = NetworkManager.Singleton;
        // Host is tested first because StartHost also sets IsClient; only StartClient leaves
        // IsHost false with IsClient true.
        Console.WriteLine("network: " + (network.IsHost ? "host" : network.IsClient ? "client" : "offline"));
        Console.WriteLine($"stars: {Count<SpriteRenderer>("Star")}, bars: {Count<SpriteRenderer>("Bar")}");
    }
}
