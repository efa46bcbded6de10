/*
 * Unit tests for scene scripts and the shared Utils helpers, run one at a time in the "Engine"
 * collection because they share the EngineHost and PhotonHost state. Each test builds a few
 * GameObjects, steps the engine or sends messages directly, and asserts on transforms, colliders,
 * logs or return values. The math tests pin exact results for angle wrapping, plane distances,
 * decibels, Roman ranks and time strings.
 */
using System.Reflection;
using SailShips;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Warship.Runtime.Entity.Plain;
using Xunit;

/// <summary>
/// Tests in this collection run one after another, so the static engine state is never touched by
/// two tests at the same time.
/// </summary>
[Collection("Engine")]
public class SceneScriptsTests
{
    public SceneScriptsTests()
    {
        // xUnit builds a new instance for each test, so every test starts from a reset engine.
        EngineHost.Reset();
    }

    /// <summary>
    /// The mesh bounds are 10 x 20 x 10, centred on the object, so any line that crosses the
    /// object's position passes through its collider.
    /// </summary>
    private static GameObject WithMesh(string name, Vector3 position, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.position = position;
        go.AddComponent<MeshCollider>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(10, 20, 10)) };
        return go;
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Compares within 1e-4, which absorbs rounding from quaternion rotation and trigonometry.
        Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);
    }

    [Fact]
    public void Billboard_TakesTheMainCamerasOrientationAfterTheFrame()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var billboard = new GameObject("Label").AddComponent<CameraFacingBillboard>();
        billboard.transform.position = new Vector3(5, 0, 5);
        camera.transform.rotation = Quaternion.Euler(30, 90, 0);

        // The billboard only copies the camera's rotation during a frame, so nothing changes until
        // this step.
        EngineHost.Step();

        AssertNear(camera.transform.rotation * Vector3.forward, billboard.transform.rotation * Vector3.forward);
        AssertNear(camera.transform.rotation * Vector3.up, billboard.transform.rotation * Vector3.up);
    }

    /// <summary>
    /// Rows read (bot, master, trigger still on): a human keeps the trigger, a bot on the master
    /// keeps it, and a bot off the master loses it.
    /// </summary>
    [Theory]
    [InlineData(false, false, true)]
    [InlineData(true, true, true)]
    [InlineData(true, false, false)]
    public void CollisionHandler_GivesIslandTorqueAndSwitchesOffABotsTriggerOffTheMaster(bool bot, bool master, bool triggerOn)
    {
        PhotonHost.IsMasterClient = master;
        var ship = new GameObject("Ship").AddComponent<Ship>();
        ship.Player = new ShipPlayer { Id = 1, IsBot = bot };
        ship.islandTorqueSpeed = 3;
        var handler = WithMesh("Trigger", Vector3.zero).AddComponent<CollisionHandler>();
        Serialized.Set(handler, "ship", ship);

        // The sea object is on layer 0, and touching it must leave the torque factor at 0.
        handler.SendMessage("OnTriggerStay", WithMesh("Sea", Vector3.zero).GetComponent<Collider>());
        Assert.Equal(0, ship.islandTorqueFactor);
        // Layer 9 is the island layer here, and staying in it copies islandTorqueSpeed (3) into
        // islandTorqueFactor.
        handler.SendMessage("OnTriggerStay", WithMesh("Island", Vector3.zero, 9).GetComponent<Collider>());

        Assert.Equal(3, ship.islandTorqueFactor);
        Assert.Equal(triggerOn, handler.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void DebugScript_EachEscapeTurnsOffColliderThenRendererThenObject()
    {
        var script = WithMesh("Hull", Vector3.zero).AddComponent<DebugScript>();
        script.gameObject.AddComponent<MeshRenderer>();
        // A first frame without a key press changes nothing, so the collider is still on.
        EngineHost.Step();
        Assert.True(script.GetComponent<MeshCollider>().enabled);

        // Each Escape press switches off one more thing, in the order collider, renderer, whole
        // object.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(script.GetComponent<MeshCollider>().enabled);
        Assert.True(script.GetComponent<MeshRenderer>().enabled);

        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(script.GetComponent<MeshRenderer>().enabled);
        Assert.True(script.gameObject.activeSelf);

        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(script.gameObject.activeSelf);
    }

    [Fact]
    public void AnimationEvent_RestartsTheCurrentChestFlash()
    {
        var flash = new GameObject("Flash");
        flash.AddComponent<EnableDisableLog>();
        var chest = new GameObject("ChestFx");
        chest.SetActive(false);
        Serialized.Set(chest.AddComponent<BackFxChestAnim>(), "_flash", flash);
        var animated = new GameObject("Chest").AddComponent<callAnimEvebnt>();

        EngineHost.Log.Clear();
        // While the chest object is inactive, the animation event must leave the flash alone, so
        // the log stays empty.
        animated.SendMessage("CallAnimEvent");
        Assert.Empty(EngineHost.Log);
        chest.SetActive(true);
        animated.SendMessage("CallAnimEvent");

        // Restarting the flash disables it and then enables it again, and EnableDisableLog records
        // both in that order.
        Assert.Equal(new[] { "Error: Disabled Flash", "Error: Enabled Flash" }, EngineHost.Log);
    }

    [Fact]
    public void TutorialMessageShowsItsTextAndStartCounterCountsAndResets()
    {
        var message = new GameObject("Message").AddComponent<UITutorialMessage>();
        var text = new GameObject("Text").AddComponent<Text>();
        Serialized.Set(message, "_descriptionTextMessage", text);
        message.SetDescription("Hoist the sails");
        Assert.Equal("Hoist the sails", text.text);

        var counter = new UIStartCounter();
        // Both calls pass 0, yet the static counter reaches 2, so each call adds one whatever its
        // argument is.
        counter.SetCounter(0);
        counter.SetCounter(0);
        Assert.Equal(2, UIStartCounter.startCounter);
        counter.ResetCounter();
        Assert.Equal(0, UIStartCounter.startCounter);
    }

    [Theory]
    [InlineData(1994, "MCMXCIV")]
    [InlineData(49, "XLIX")]
    [InlineData(0, "")]
    public void RankText_IsRoman(int rank, string expected)
    {
        Assert.Equal(expected, Utils.GetRankText(rank));
    }

    [Theory]
    [InlineData(-10f, 350f)]
    [InlineData(-370f, 350f)]
    [InlineData(370f, 10f)]
    [InlineData(90f, 90f)]
    public void ClampAngle_WrapsIntoAFullTurn(float angle, float expected)
    {
        Assert.Equal(expected, Utils.ClampAngle(angle), 3);
    }

    [Fact]
    public void Angles_WrapOneTurnAndMeasureAllRound()
    {
        Assert.Equal(-90f, Utils.WrapAngle(270));
        // 600 gives 240 rather than -120, so WrapAngle removes only one turn of 360.
        Assert.Equal(240f, Utils.WrapAngle(600));
        Assert.Equal(100f, Utils.ClampAngle(500, 0, 100));
        // Measuring from up (0, 1) against the reference (1, 0), the left vector gives 270 and the
        // right vector gives 90, so the result covers 0 to 360 and not only 0 to 180.
        Assert.Equal(270f, Utils.Angle360(new Vector2(0, 1), new Vector2(-1, 0), new Vector2(1, 0)), 3);
        Assert.Equal(90f, Utils.Angle360(new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 0)), 3);
    }

    [Fact]
    public void Distances_IgnoreHeightAndCountEqualAsFarther()
    {
        // Height is ignored, so only x and z count: 3 * 3 + 4 * 4 = 25.
        Assert.Equal(25f, Utils.PlaneDistSquared(new Vector3(0, 9, 0), new Vector3(3, 0, -4)));
        Assert.Equal(25f, Utils.DistSquared(new Vector2(1, 1), new Vector2(4, 5)));
        // The plane distance is exactly 5 despite the height of 50, so it counts as closer than
        // 5.01.
        Assert.True(Utils.PlaneDistCloser(Vector3.zero, new Vector3(3, 50, 4), 5.01f));
        // A distance equal to the limit counts as farther.
        Assert.True(Utils.PlaneDistFarther(Vector3.zero, new Vector3(3, 0, 4), 5));
        // A centre of (0, 2), a radius of 1 and an angle of 90 give (1, 2, 0).
        AssertNear(new Vector3(1, 2, 0), Utils.CirclePoint(new Vector2(0, 2), 1, 90));
    }

    [Fact]
    public void LineOfFire_IsBlockedByIslandsAndShipsThatAreNotEnemies()
    {
        // Players 1 and 3 share the blue team and player 2 is red, so only 1 and 2 are enemies.
        App.PlayersHolder = new PlayersHolder();
        App.PlayersHolder.SetTeam(1, Team.Blue);
        App.PlayersHolder.SetTeam(2, Team.Red);
        App.PlayersHolder.SetTeam(3, Team.Blue);
        Ship Hull(int id, Vector3 at)
        {
            var hull = WithMesh("Ship" + id, at).AddComponent<ShipCollider>();
            hull.Ship = hull.gameObject.AddComponent<Ship>();
            hull.Ship.Player = new ShipPlayer { Id = id };
            return hull.Ship;
        }
        var me = Hull(1, Vector3.zero);
        var enemy = Hull(2, new Vector3(100, 0, 0));
        // Nothing lies between the two hulls yet, so the shot is clear.
        Assert.False(Utils.AreShotObstacles(me, enemy));

        // An active layer-9 object halfway along the line blocks the shot.
        var island = WithMesh("Island", new Vector3(50, 0, 0), 9);
        Assert.True(Utils.AreShotObstacles(me, enemy));

        island.SetActive(false);
        // With the island hidden, a friendly ship in the same spot still blocks the shot.
        var ally = Hull(3, new Vector3(50, 0, 0));
        Assert.True(Utils.AreShotObstacles(me, enemy));
        // Giving the middle ship player 2's id makes it an enemy, and an enemy in the line of fire
        // does not block.
        ally.Player.Id = 2;
        Assert.False(Utils.AreShotObstacles(me, enemy));
    }

    [Fact]
    public void Hits_SortNearestFirst()
    {
        var hits = new[] { new RaycastHit { distance = 9 }, new RaycastHit { distance = 2 }, new RaycastHit { distance = 5 }, new RaycastHit { distance = 1 } };
        // Only the first 3 hits are sorted, so the hit at distance 1 in the fourth place stays
        // last.
        Utils.SortHitsByDistance(hits, 3);
        Assert.Equal(new float[] { 2, 5, 9, 1 }, System.Array.ConvertAll(hits, h => h.distance));
    }

    [Fact]
    public void DragPosition_LiesOnTheRectanglesPlane()
    {
        var rect = new GameObject("Panel").AddComponent<RectTransform>();
        rect.position = new Vector3(0, 0, 7);
        var drag = new PointerEventData { position = new Vector2(30, 40) };
        // The screen point (30, 40) is placed on the rectangle's plane at z = 7.
        AssertNear(new Vector3(30, 40, 7), Utils.GetDragWorldPos(rect, drag));
    }

    [Fact]
    public void Sound_ConvertsBetweenLinearAndDecibels()
    {
        // 20 * log10(0.5) = -6.0206. An input of 2 comes back as 0 dB, not as a positive gain, and
        // silence comes back as -144 dB rather than negative infinity.
        Assert.Equal(-6.0206f, Utils.SoundLinearToDecibel(0.5f), 3);
        Assert.Equal(0f, Utils.SoundLinearToDecibel(2f));
        Assert.Equal(-144f, Utils.SoundLinearToDecibel(0f));
        // -20 dB gives 10 to the power -1, which is 0.1.
        Assert.Equal(0.1f, Utils.SoundDecibelToLinear(-20f), 4);
    }

    [Fact]
    public void TimeSpanStr_ReusesTheSharedBufferFromScratch()
    {
        // One hour, 2 minutes and 5 seconds give "2:05", so the hours are left out of the text.
        Assert.Equal("2:05", Utils.TimeSpanStr(new TimeSpan(1, 2, 5)));
        // The second, longer result must not carry characters over from the first call.
        Assert.Equal("10:30", Utils.TimeSpanStr(new TimeSpan(0, 10, 30)));
    }

    [Fact]
    public void ShipCountry_GivesItsFlagAndShipyardButton()
    {
        var country = ShipNationsData.OriginCountry.Russia;
        Assert.Equal(FlagType.StAndrews, ShipNationsData.FlagsAccordance[(int) country]);
        Assert.Equal(FlagType.Asia, ShipNationsData.FlagsAccordance[(int) ShipNationsData.OriginCountry.Asia]);
        Assert.Equal(UIEnums.UIShipYard_Russia, ShipNationsData.CountryToButton[country]);
        // NoCountry has a flag slot but no shipyard button entry.
        Assert.False(ShipNationsData.CountryToButton.ContainsKey(ShipNationsData.OriginCountry.NoCountry));
    }
}
