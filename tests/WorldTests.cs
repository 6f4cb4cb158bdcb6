/*
 * Covers the world systems around the player: wanted level and police, the objective marker,
 * ordered vehicles, the Ferris wheel, grabbing props, the scene loader, touch look, interactables,
 * waypoint gizmos and the SerializeUnityThings helpers. Each test works on the GameTest scene
 * through the Game facade and the singletons. It advances time with Wait and checks positions,
 * active flags, the log and the clips returned by Heard. Several expected values, such as the
 * vehicle drop point and the arrow position, depend on the player's starting pose in that scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WeldeRo;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void WantedLevelCapsAtFiveAndGoesDown()
    {
        // Six raises against a cap of five leave the level at 5, with ten police on the AIManager
        // and twelve entries in alivePeople.
        for (int i = 0; i < 6; i++)
        {
            Game.WantedLevelUp();
        }
        Assert.Equal(5, Game.wantedLevel);
        Assert.Equal(10, AIManager.Instance.policeCount);
        Assert.Equal(12, AIManager.Instance.alivePeople.Count);
        Assert.Equal("Wanted 5", UIManager.Instance.wantedText.text);
        Game.WantedLevelDown();
        Assert.Equal("Wanted 4", UIManager.Instance.wantedText.text);
    }

    [Fact]
    public void MarkerAndItsArrow()
    {
        Game.ActivateMarker(true);
        Assert.True(Game.worldMarker.gameObject.activeSelf && UIManager.Instance.marker.gameObject.activeSelf);
        Wait(0.1f);
        Assert.Equal(new Vector3(0, 2.75f, 2), Game.worldArrow.position);
        // The arrow must point at the marker: the distance between its forward vector and the unit
        // vector toward the marker is 0 to four decimal places.
        Assert.Equal(0, Vector3.Distance(Game.worldArrow.forward, (Game.worldMarker.position - Game.worldArrow.position).normalized), 4);
        Game.ActivateMarker(false);
        Assert.False(Game.worldArrow.gameObject.activeSelf);
        // Switching the marker on plays "blip" and switching it off plays "Dun", in that order.
        Assert.Equal(new[] { "blip", "Dun" }, Heard().Where(c => c == "blip" || c == "Dun"));
    }

    [Fact]
    public void OrderedVehiclesDropInFrontOfThePlayer()
    {
        Game.OrderKart();
        Game.SpawnOrderedCar();
        Game.SpawnChair();
        Game.SpawnFormula();
        Game.SpawnCar(2);
        Wait(0.1f);
        foreach (string car in new[] { "Kart", "Chair", "Formula", "GarageCar2" })
        {
            // All four ordered vehicles land at the same point, (0, 9, 7), and each plays one
            // "orderSound".
            Assert.Equal(new Vector3(0, 9, 7), Find(car + "(Clone)").transform.position);
        }
        Assert.Equal(4, Heard().Count(c => c == "orderSound"));
    }

    [Fact]
    public void RideTheFerrisWheel()
    {
        // Riding hides the player and the FPS controls and shows the wheel camera; leaving the
        // ride reverses both.
        Game.RideFerrisWheel(true);
        Assert.False(Game.player.gameObject.activeSelf);
        Assert.False(UIManager.Instance.FPSControls.activeSelf);
        Assert.True(Game.ferrisWheelCam.activeSelf);
        Game.RideFerrisWheel(false);
        Assert.True(Game.player.gameObject.activeSelf && !Game.ferrisWheelCam.activeSelf);
    }

    [Fact]
    public void GrabbedBodiesLoseTheirRigidbodyFarAway()
    {
        // Turning the camera yaw to 90 and waiting one second aims the grab at the Barrel.
        Find<Look>("PlayerCamera").SetYaw(90);
        Wait(1);
        Game.GrabIt(true);
        Rigidbody rb = Find<Rigidbody>("Barrel");
        // A grabbed body turns kinematic and is parented to the player camera, so it moves with
        // the view; releasing it unparents it and hands it back to physics.
        Assert.True(rb.isKinematic);
        Assert.Equal(Game.player.cam.transform, rb.transform.parent);
        Assert.Equal(new[] { rb }, Game.grabRbs);
        Game.GrabIt(false);
        Assert.Null(rb.transform.parent);
        Assert.False(rb.isKinematic);
        Wait(3.1f);
        // Near the player, the released Rigidbody survives Wait(3.1f). After the player moves to x
        // = 100, the component is removed and the grab list is emptied, while the Barrel object
        // itself stays active.
        Assert.True(rb);
        Game.player.transform.position = new Vector3(100, 1, 0);
        Wait(3.1f);
        Assert.False(rb);
        Assert.Empty(Game.grabRbs);
        Assert.True(Find("Barrel").activeSelf);
    }

    [Fact]
    public void LoadingScreenThenTheNextScene()
    {
        Loader.Instance.StartLoading(1, 1);
        // A second StartLoading while one is running is not acted on, so only scene 1 is logged.
        Loader.Instance.StartLoading(2, 1);
        Assert.True(Loader.Instance.IsLoading);
        Assert.Contains(Find<AudioSource>("Loader").played, c => c.name == "loadingMusic");
        Wait(1.2f);
        Assert.Equal(1, Find<CanvasGroup>("LoadingCanvas").alpha);
        Assert.Contains("Loading scene 1", log.ToString());
        Assert.DoesNotContain("Loading scene 2", log.ToString());
        // Exactly one loading background is shown.
        Assert.Single(Loader.Instance.backgrounds, b => b.gameObject.activeSelf);

        // A GameManager appearing in the new scene ends the loading, and the canvas fades back to
        // alpha 0.
        new GameObject("NextSceneGameManager").AddComponent<GameManager>();
        Wait(0.5f);
        Assert.False(Loader.Instance.IsLoading);
        Assert.Equal(0, Find<CanvasGroup>("LoadingCanvas").alpha);
    }

    [Fact]
    public void LookAroundByTouchWithRecoilAndSensitivity()
    {
        Look look = Find<Look>("PlayerCamera");
        // A drag at x = 100 leaves the yaw at 0. The same 30-pixel drag at x = 900 turns the
        // player 30 degrees, so only touches at the larger x steer the view.
        Input.touches = new[] { new Touch { position = new Vector2(100, 500), deltaPosition = new Vector2(30, 0), phase = TouchPhase.Moved } };
        Wait(0.5f);
        Assert.Equal(0, Game.player.transform.eulerAngles.y, 3);
        Input.touches = new[] { new Touch { position = new Vector2(900, 500), deltaPosition = new Vector2(30, 0), phase = TouchPhase.Moved } };
        Wait(0.1f);
        Input.touches = new Touch[0];
        Wait(1);
        Assert.Equal(30, Game.player.transform.eulerAngles.y, 1);
        look.SetRecoil(1);
        Wait(0.1f);
        look.SetRecoil(0);
        Wait(1);
        // A brief recoil settles at a local pitch of 355 to 357 degrees. That is 3 to 5 degrees
        // up, since Unity reports negative angles wrapped past 360.
        Assert.InRange(look.transform.localEulerAngles.x, 355, 357);

        look.sensitivity = 50;
        // ResetSensitivity sets the value back to 10, whatever it was before.
        look.ResetSensitivity();
        Assert.Equal(10, look.sensitivity);
    }

    [Fact]
    public void RadioPlaysAndLampSwitches()
    {
        Find<Interactable>("Radio").Interact(new Vector3(5, 2, -5));
        Assert.Contains(Heard(), c => c.StartsWith("song"));
        Assert.True(FxManager.Instance.musicPs.isPlaying);
        // The music particle system moves to the point passed to Interact, here (5, 2, -5).
        Assert.Equal(new Vector3(5, 2, -5), FxManager.Instance.musicPs.transform.position);
        Interactable lamp = Find<Interactable>("Lamp");
        lamp.ts(Vector3.zero);
        Assert.True(lamp.thingToSwitch.activeSelf);
        Assert.Contains("click", Heard());
        // With the object switched on, Interact turns it off again.
        lamp.Interact(Vector3.zero);
        Assert.False(lamp.thingToSwitch.activeSelf);
    }

    [Fact]
    public void WaypointRouteIsDrawn()
    {
        Program.Press("Waypoint1.OnDrawGizmos");
        Program.Press("Waypoint2.OnDrawGizmos");
        // Only log lines beginning with "Gizmos" count. Waypoint1 draws its yellow sphere of
        // radius 10 and a magenta line to (30, 0, 40), and Waypoint2 draws only its sphere, so
        // there are three lines in all.
        string[] drawn = log.ToString().Split('\n').Where(l => l.StartsWith("Gizmos")).ToArray();
        Assert.Equal(3, drawn.Length);
        Assert.StartsWith("Gizmos: wire sphere at (0.00, 0.00, 40.00) radius 10 " + Color.yellow, drawn[0]);
        Assert.StartsWith("Gizmos: line (0.00, 0.00, 40.00) to (30.00, 0.00, 40.00) " + Color.magenta, drawn[1]);
        Assert.StartsWith("Gizmos: wire sphere at (30.00, 0.00, 40.00)", drawn[2]);
    }

    [Fact]
    public void VectorsRotationsAndTransformsRoundTrip()
    {
        Transform source = Find("DriveCar").transform;
        source.rotation = Quaternion.Euler(10, 20, 30);
        source.localScale = new Vector3(1, 2, 3);
        float[] saved = SerializeUnityThings.SerializeTransform(source);
        Assert.Equal(saved, SerializeUnityThings.TransformToArray(source));
        // A transform packs into ten floats: position (6, 0, 0) first, four values between them
        // and the scale (1, 2, 3) last.
        Assert.Equal(new[] { 6f, 0, 0 }, saved.Take(3));
        Assert.Equal(new[] { 1f, 2, 3 }, saved.Skip(7));
        // Both rebuild routes must serialize back to the same ten floats.
        foreach (Transform copy in new[] { SerializeUnityThings.DeserializeTransform(saved), SerializeUnityThings.ArrayToTransform(saved) })
        {
            Assert.Equal(saved, SerializeUnityThings.SerializeTransform(copy));
        }

        var v = new Vector4(1, 2, 3, 4);
        Assert.Equal(v, SerializeUnityThings.DeserializeVector4(SerializeUnityThings.SerializeVector4(v)));
        Assert.Equal(v, SerializeUnityThings.ArrayToVector4(SerializeUnityThings.Vector4ToArray(v)));
        var p = new Vector3(1, 2, 3);
        Assert.Equal(p, SerializeUnityThings.DeserializeVector3(SerializeUnityThings.SerializeVector3(p)));
        Assert.Equal(p, SerializeUnityThings.ArrayToVector3(SerializeUnityThings.Vector3ToArray(p)));
        Assert.Equal(p, SerializeUnityThings.DeserializeEulerAngles(SerializeUnityThings.SerializeEulerAngles(p)));
        Assert.Equal(p, SerializeUnityThings.ArrayToEulerAngles(SerializeUnityThings.EulerAnglesToArray(p)));
        var q = new Vector2(1, 2);
        Assert.Equal(q, SerializeUnityThings.DeserializeVector2(SerializeUnityThings.SerializeVector2(q)));
        Assert.Equal(q, SerializeUnityThings.ArrayToVector2(SerializeUnityThings.Vector2ToArray(q)));
        Quaternion r = source.rotation;
        Assert.Equal(r, SerializeUnityThings.DeserializeQuaternion(SerializeUnityThings.SerializeQuaternion(r)));
        Assert.Equal(r, SerializeUnityThings.ArrayToQuaternion(SerializeUnityThings.QuaternionToArray(r)));
        // A one-element array is too short for a Vector2 and throws IndexOutOfRangeException.
        Assert.Throws<System.IndexOutOfRangeException>(() => SerializeUnityThings.ArrayToVector2(new[] { 1f }));
    }
}
