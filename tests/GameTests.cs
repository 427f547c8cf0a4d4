using System.IO;
using System.Linq;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// the engine's state is shared
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game each, built by the example's Boot and driven as the player would.
/// </summary>
public class GameTests
{
    readonly GameStateNB state;

    public GameTests()
    {
        Random.InitState(7);
        Game.Boot();
        Engine.Step(1f / 60);
        state = GameStateNB.GetInstance();
    }

    static Ship Red => Game.FindShip("Red");
    static Ship Blue => Game.FindShip("Blue");
    static PlanetController[] Planets => Object.FindObjectsOfType<PlanetController>();
    static string Message => Text("FinalScoreText");
    static string Text(string name) => Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    static string[] Rows => Object.FindObjectsOfType<PlayerScore>().Select(r => r.GetPlayerName() + " " + r.playerScoreText.text).ToArray();
    static Transform[] Named<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().Where(c => c.name == name).Select(c => c.transform).ToArray();
    static InputAction.CallbackContext Stick(float value) => new InputAction.CallbackContext(value);
    static Vector2 Velocity(Component ship) => ship.GetComponent<Rigidbody2D>().linearVelocity;

    static void Place(Component thing, float x, float y, float degrees = 0f)
    {
        thing.transform.position = new Vector3(x, y, 0f);
        thing.transform.rotation = Quaternion.Euler(0f, 0f, degrees);
    }

    /// <summary>
    /// A planet moved clear of the others, at full size: its surface at 0.5, its pull out to 3.
    /// </summary>
    static PlanetController Alone(float x, float y)
    {
        PlanetController planet = Planets[0];
        Place(planet, x, y);
        planet.SetPlanetSize(1f);
        return planet;
    }

    static void Shoot(Ship ship, int shots)
    {
        for (int i = 0; i < shots; i++)
        {
            ship.Fire();
            Engine.Run(0.5f);
        }
    }

    [Fact]
    public void BootLoadsTheThreeScenesInOrder()
    {
        var kinds = Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.GetType()).ToList();
        Assert.True(kinds.IndexOf(typeof(NetworkManager)) < kinds.IndexOf(typeof(GameStateNB)));
        Assert.True(kinds.IndexOf(typeof(GameStateNB)) < kinds.IndexOf(typeof(MapView)));
        Assert.Single(Object.FindObjectsOfType<SceneManager>());
    }

    [Fact]
    public void UniverseMakesEightLabelledGreyPlanetsInItsBox()
    {
        Assert.Equal(8, Planets.Length);
        foreach (PlanetController planet in Planets)
        {
            Assert.StartsWith("Planet ", planet.planetID);
            Assert.Equal(planet.planetID, planet.transform.Cast<Transform>().Single().GetComponent<TMPro.TextMeshPro>().text);
            Assert.Equal("Planets", planet.transform.parent.name);
            Assert.InRange(planet.transform.position.x, -5f, 5f);
            Assert.InRange(planet.transform.position.y, -5f, 5f);
            Assert.InRange(planet.transform.localScale.x, 0.3f, 1f);
            Assert.Equal(Color.gray, planet.GetPlanetColor());
        }
    }

    [Fact]
    public void PlanetSizeIsClamped()
    {
        PlanetController planet = Planets[0];
        planet.SetPlanetSize(1.5f);
        Assert.Equal(1f, planet.transform.localScale.x);
        planet.SetPlanetSize(-2f);
        Assert.Equal(0.01f, planet.transform.localScale.x);
    }

    [Fact]
    public void FenceStandsAtHalfItsSizeAndMovesToANewSize()
    {
        string Bars() => string.Join(" ", Named<SpriteRenderer>("Bar").Select(b => $"{b.position.x},{b.position.y}:{b.localScale.x}x{b.localScale.y}"));
        Assert.Equal("0,5:10x1 0,-5:10x1 5,0:1x10 -5,0:1x10", Bars());
        Object.FindObjectsOfType<UniverseLimiter>().Single().SetLimitSize(new Vector2(20f, 6f));
        Assert.Equal("0,3:20x1 0,-3:20x1 10,0:1x6 -10,0:1x6", Bars());
    }

    [Fact]
    public void StarFieldScattersItsHundredStars()
    {
        Transform[] stars = Named<SpriteRenderer>("Star");
        Assert.Equal(100, stars.Length);
        Assert.All(stars, s => Assert.InRange(s.localScale.x, 20f, 49f));
        Assert.All(stars, s => Assert.InRange(s.position.x, -1000f, 999f));
        Assert.True(stars.Select(s => s.position.x).Distinct().Count() > 50);
        Assert.True(stars.Select(s => s.rotation.z).Distinct().Count() > 50);
    }

    [Fact]
    public void PlayersRegisterAndGetAScoreRow()
    {
        Assert.Equal(new[] { "Red", "Blue" }, state.GetPlayers().Select(p => p.playerId));
        Assert.Equal(new[] { "Red 0", "Blue 0" }, Rows);
        Assert.Equal(Color.red, Object.FindObjectsOfType<PlayerScore>()[0].playerNameText.color);
        Assert.Equal("READY TO START", Message);
    }

    [Fact]
    public void ASecondShipWithARegisteredIdMakesNoSecondRow()
    {
        Object.Instantiate(Red.gameObject, null);
        Engine.Step(1f / 60);
        Assert.Equal(new[] { "Red 0", "Blue 0" }, Rows);
    }

    [Fact]
    public void StartButtonHidesTheMenuAndStartsTheCountdown()
    {
        Game.Click("Start");
        Assert.True(state.IsGameStarted());
        Assert.DoesNotContain(Object.FindObjectsOfType<Button>(), b => b.name == "Start");
        Engine.Run(1f);
        Assert.Equal("GAME STARTED", Message);
        Assert.Equal("299.00", Text("Time"));
        Engine.Run(1.1f);
        Assert.Equal("", Message);
    }

    [Fact]
    public void ShipsTurnPushBrakeAndBleedSpeed()
    {
        Place(Red, -30f, 0f);
        Red.Accelerate(Stick(1f));
        Engine.Run(2f);
        Assert.True(Red.transform.position.y > 0.1f);
        Assert.Equal(-30f, Red.transform.position.x, 3);

        Red.Accelerate(Stick(0f));
        Engine.Step(1f / 60);
        float speed = Velocity(Red).magnitude;
        Engine.Run(1f);
        Assert.Equal(speed, Velocity(Red).magnitude, 4);
        Red.Brake(Stick(1f));
        Engine.Run(1f);
        Assert.True(Velocity(Red).magnitude < speed * 0.9f);

        Red.Steer(Stick(1f));
        Engine.Run(1f);
        Assert.True(Red.GetComponent<Rigidbody2D>().rotation > 1f);

        Red.GetComponent<Rigidbody2D>().linearVelocity = new Vector2(4f, 0f);
        Red.Brake(Stick(0f));
        Engine.Step(1f / 60);
        Assert.Equal(4f, Velocity(Red).x, 3);
        Red.GetComponent<Rigidbody2D>().linearVelocity = new Vector2(12f, 0f);
        Engine.Step(1f / 60);
        Assert.Equal(11.88f, Velocity(Red).x, 3);
    }

    [Fact]
    public void PlanetsPullShipsInsideTheirTrigger()
    {
        Alone(30f, 0f);
        Place(Red, 30f, -2.5f);
        Engine.Run(0.5f);
        Assert.True(Velocity(Red).y > 1f);
        Assert.Equal(0f, Velocity(Red).x, 3);
        Assert.Equal(0f, Velocity(Blue).magnitude);
    }

    [Fact]
    public void AShotFliesAheadOfTheNoseAndIsGoneAfterFiveSeconds()
    {
        Place(Red, -30f, 0f, 90f);
        Red.Fire();
        Transform shot = Object.FindObjectsOfType<ShipProjectile>().Single().transform;
        Assert.Equal(-31f, shot.position.x, 3);
        Engine.Run(1f);
        Assert.True(shot.position.x < -40f);
        Assert.Equal(0f, shot.position.y, 3);
        Engine.Run(4.1f);
        Assert.Empty(Object.FindObjectsOfType<ShipProjectile>());
    }

    [Fact]
    public void AShipShotToZeroGoesBackToTheOriginWithFullHealth()
    {
        // nothing pulls at the origin
        foreach (PlanetController planet in Planets) Place(planet, 100f, 100f);
        Place(Red, 30f, 0f);
        Place(Blue, 30f, 3f);
        Shoot(Red, 3);
        Assert.Equal(5f, Blue.GetComponent<Health>().GetHealth());
        Shoot(Red, 1);
        Assert.Equal(20f, Blue.GetComponent<Health>().GetHealth());
        Assert.Equal(Vector3.zero, Blue.transform.position);
        Assert.Equal(0f, Velocity(Blue).magnitude);
    }

    [Fact]
    public void ShotsSpareTheShootersOwnShipAndPlanet()
    {
        Place(Red, 30f, 0f);
        Red.Fire();
        Place(Red, 30f, 3f);
        Engine.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<ShipProjectile>());
        Assert.Equal(20f, Red.GetComponent<Health>().GetHealth());

        PlanetController planet = Alone(30f, 5f);
        planet.GetComponent<Health>().Damage(20f);
        Assert.True(planet.SetPlanetOwner(Red.GetPlayerInfo()));
        Shoot(Red, 1);
        Assert.Equal(20f, planet.GetComponent<Health>().GetHealth());
    }

    [Fact]
    public void APlanetShotToZeroLosesItsOwnerAndTheirScore()
    {
        PlanetController planet = Alone(30f, 3f);
        planet.GetComponent<Health>().Damage(20f);
        planet.SetPlanetOwner(Red.GetPlayerInfo());
        Assert.Equal(1, state.GetPlayerScore("Red"));
        Place(Blue, 30f, 0f);
        Shoot(Blue, 4);
        Assert.Equal("", planet.GetPlanetOwner().playerId);
        Assert.Equal(0, state.GetPlayerScore("Red"));
        Assert.Equal("Red 0", Rows[0]);
    }

    [Fact]
    public void ANoseOnAPlanetForFiveSecondsTakesItOnceItsHealthIsGone()
    {
        PlanetController planet = Alone(30f, 0f);
        Place(Red, 30f, -0.9f);
        Shoot(Red, 1);
        Engine.Run(4.6f);
        Assert.Equal("na", planet.GetPlanetOwner().playerId);
        Shoot(Red, 3);
        Assert.Equal(0f, planet.GetComponent<Health>().GetHealth());
        Engine.Run(5f);
        Assert.Equal("Red", planet.GetPlanetOwner().playerId);
        Assert.Equal(Color.red, planet.GetPlanetColor());
        Assert.Equal(20f, planet.GetComponent<Health>().GetHealth());
        Assert.Equal(new[] { planet.planetID }, state.GetPlayerPlanets("Red"));
        Assert.Equal("Red 1", Rows[0]);
    }

    [Fact]
    public void ANosePointingAwayTakesNothing()
    {
        PlanetController planet = Alone(30f, 0f);
        planet.GetComponent<Health>().Damage(20f);
        Place(Red, 30f, -0.9f, 180f);
        Engine.Run(6f);
        Assert.Equal("na", planet.GetPlanetOwner().playerId);
    }

    [Fact]
    public void ConquestProgressIsDiscardedAfterFiveSecondsNotAimed()
    {
        PlanetController planet = Alone(30f, 0f);
        planet.GetComponent<Health>().Damage(20f);
        Place(Red, 30f, -0.9f);
        Engine.Run(4f);
        Place(Red, 30f, -0.9f, 180f);
        Engine.Run(5.1f);
        Place(Red, 30f, -0.9f);
        Engine.Run(4f);
        Assert.Equal("na", planet.GetPlanetOwner().playerId);
        Engine.Run(1.1f);
        Assert.Equal("Red", planet.GetPlanetOwner().playerId);
    }

    [Fact]
    public void RoundEndDestroysTheShipsAndNamesTheWinner()
    {
        state.AddPlanetToPlayerServerRpc("Blue", "Planet 1");
        Game.Click("Start");
        Engine.Run(300.1f);
        Assert.Empty(Object.FindObjectsOfType<Ship>());
        Assert.Equal("WINNER: Blue", Message);
        Assert.Empty(Rows);
        // the cleared rows no longer follow the game state
        state.RemovePlanetFromPlayerServerRpc("Blue", "Planet 1");
        Assert.Equal("FINISHED", Text("Time"));
        Assert.Empty(Named<RectTransform>("ShipIcon"));
    }

    [Fact]
    public void MapShowsWhatLiesInsideItsPanel()
    {
        Transform[] planetIcons = Named<RectTransform>("PlanetIcon");
        Assert.Equal(8, planetIcons.Length);
        Assert.Equal(Planets[0].transform.position.x * 2, ((RectTransform)planetIcons[0]).anchoredPosition.x, 3);
        Assert.Equal(2, Named<RectTransform>("ShipIcon").Length);
        Place(Red, 60f, 0f);
        Engine.Step(1f / 60);
        Assert.Single(Named<RectTransform>("ShipIcon"));
    }

    [Fact]
    public void CamerasFollowTheirShips()
    {
        Transform main = Camera.main.transform;
        Place(Red, 4f, -20f);
        Engine.Step(1f / 60);
        Assert.Equal((4f, -20f, -10f), (main.position.x, main.position.y, main.position.z));

        Transform network = Named<Camera>("Network Camera").Single();
        Game.Click("Host");
        Ship green = Game.FindShip("Green");
        Place(green, 70f, 70f);
        Engine.Step(1f / 60);
        Assert.Equal((70f, 70f), (network.position.x, network.position.y));
        Object.Destroy(green.gameObject);
        Engine.Step(1f / 60);
        Game.Click("Host");
        Engine.Step(1f / 60);
        Assert.Equal((0f, -9f), (network.position.x, network.position.y));
    }

    [Fact]
    public void HostSpawnsARegisteredPlayerThatDrivesItsOwnTransform()
    {
        Game.Click("Host");
        Engine.Step(1f / 60);
        Assert.True(NetworkManager.Singleton.IsHost);
        Assert.Equal(new[] { "Red 0", "Blue 0", "Green 0" }, Rows);
        Assert.False(Game.FindShip("Green").GetComponent<ClientNetworkTransform>().IsServerAuthoritative());
    }

    [Fact]
    public void ClientTakesTheClientRoleOnly()
    {
        Game.Click("Client");
        Engine.Step(1f / 60);
        Assert.True(NetworkManager.Singleton.IsClient);
        Assert.False(NetworkManager.Singleton.IsServer);
        Assert.Null(Game.FindShip("Green"));
    }

    [Fact]
    public void PlayerInfoIsWrittenIdThenColourAndReadBack()
    {
        var stream = new MemoryStream();
        new PlayerInfo { playerId = "Red", playerColor = Color.red }.NetworkSerialize(new BufferSerializer<BufferWriter>(new BufferWriter(stream)));
        stream.Position = 0;
        string id = null;
        new BufferReader(stream).SerializeValue(ref id);
        Assert.Equal("Red", id);
        stream.Position = 0;
        var read = new PlayerInfo();
        read.NetworkSerialize(new BufferSerializer<BufferReader>(new BufferReader(stream)));
        Assert.Equal(("Red", Color.red), (read.playerId, read.playerColor));
    }

    [Fact]
    public void GameStateKeepsPlayersPlanetsAndTheWinner()
    {
        state.AddPlanetToPlayerServerRpc("Red", "Planet 1");
        state.AddPlanetToPlayerServerRpc("Red", "Planet 2");
        state.AddPlanetToPlayerServerRpc("Nobody", "Planet 3");
        Assert.Equal(new[] { "Planet 1", "Planet 2" }, state.GetPlayerPlanets("Red"));
        Assert.Equal(0, state.GetPlayerScore("Nobody"));
        Assert.Equal("Red", state.GetWinner().playerId);

        state.RemovePlanetFromPlayerServerRpc("Red", "Planet 1");
        state.AddPlanetToPlayerServerRpc("Blue", "Planet 4");
        Assert.Equal(1, state.GetPlayerScore("Red"));
        Assert.Equal("Blue", state.GetWinner().playerId);

        state.RemovePlayerServerRpc("Blue");
        Assert.Equal(new[] { "Red" }, state.GetPlayers().Select(p => p.playerId));
    }
}
