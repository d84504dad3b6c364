/*
 * Plays the game scene under xUnit and checks it from outside. A test sets Rewired player 0's
 * buttons and axes, the mouse position or the gaze point, then advances time with Run in whole
 * 1/60 s frames. It then reads positions, UI texts, clone counts by name and, through reflection,
 * private fields. The constructor rebuilds the scene before every test, and Dispose resets the
 * shared input afterwards. Shoot places a player bullet right on a target, and StopSpawning
 * switches the enemy spawner off so only the objects under test act.
 */
using System;
using System.Linq;
using System.Reflection;
using Rewired;
using Tobii.EyeTracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Each test plays the example's scene on the stand-in engine, which is one static world.
public class GameTests : IDisposable
{
    private static readonly string[] Buttons = { "Shoot", "Jump", "Pause", "Play" };
    /// <summary>
    /// The same player 0 that InputManager reads, as the InputManager test checks; setting its
    /// buttons and axes is how every test plays.
    /// </summary>
    private readonly Player _input = ReInput.players.GetPlayer(0);

    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts from a freshly built scene.
    /// </summary>
    public GameTests()
    {
        Scene.Build();
    }

    /// <summary>
    /// Undoes the static input a test may change: back to mouse control, no button held, axes at
    /// zero and no valid gaze point.
    /// </summary>
    public void Dispose()
    {
        Gun._currentControlType = Gun.ControlType.Mouse;
        foreach (var button in Buttons) _input.SetButton(button, false);
        foreach (var axis in new[] { "Movement", "AimHorizontal", "AimVertical" }) _input.SetAxis(axis, 0);
        EyeTracking.SetGazePoint(new Vector2(0, 0), false);
    }

    private static void Run(float seconds)
    {
        // Frames are seconds × 60 rounded to the nearest integer: Run(0.1f) steps 6 frames, Run(1
        // / 60f) one, Run(119.5f) 7170.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Engine.Step(1f / 60);
    }

    private static int Count(string name) => Engine.objects.Count(o => o.name == name);

    /// <summary>
    /// Reads a private instance field declared on the target's own type; with a wrong name GetField
    /// returns null and the call throws.
    /// </summary>
    private static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// Only objects active in the hierarchy count, and at most one T is taken from each.
    /// </summary>
    private static T[] All<T>() where T : Component =>
        Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    /// <summary>
    /// First throws if no transform under the parent has that name.
    /// </summary>
    private static GameObject Child(Component parent, string name) =>
        parent.GetComponentsInChildren<Transform>().First(t => t.name == name).gameObject;

    /// <summary>
    /// Puts a copy of the gun's bullet prefab straight onto a point, so a hit needs no aiming or
    /// travel.
    /// </summary>
    private static GameObject Shoot(Vector3 at) => Object.Instantiate(Object.FindObjectOfType<Gun>().bullet, at, Quaternion.identity);

    // No surfing enemies: the test brings in what it looks at.
    private static void StopSpawning() => Object.FindObjectOfType<EnemySpawner>().gameObject.SetActive(false);

    [Fact]
    public void AimFollowsTheMouseRayTheSticksWithinBoundsAndTheGaze()
    {
        var aimPoint = AimPlane.Instance.aimPoint.transform;
        // Three quarters across at half height must put the aim point right of x 5 at height 1.
        Input.mousePosition = new Vector3(Screen.width * 0.75f, Screen.height / 2);
        Run(0.1f);
        Assert.True(aimPoint.position.x > 5 && Math.Abs(aimPoint.position.y - 1) < 0.01f);

        var before = aimPoint.position;
        // A point ten screen heights up must leave the aim point where it was.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height * 10);
        Run(0.1f);
        Assert.Equal(before, aimPoint.position);

        Gun._currentControlType = Gun.ControlType.TwinStick;
        _input.SetAxis("AimHorizontal", -1);
        _input.SetAxis("AimVertical", -1);
        Run(0.5f);
        Assert.True(aimPoint.position.x < before.x && aimPoint.position.y > 1);
        // After five seconds of both sticks at -1, the point rests at x -20, y 11, keeping its z.
        Run(5);
        Assert.Equal(new Vector3(-20, 11, before.z), aimPoint.position);

        Gun._currentControlType = Gun.ControlType.TobiiEyeTracking;
        // A gaze on the same screen point as the mouse must aim the same way.
        EyeTracking.SetGazePoint(new Vector2(Screen.width * 0.75f, Screen.height / 2), true);
        Run(0.1f);
        Assert.True(aimPoint.position.x > 5 && Math.Abs(aimPoint.position.y - 1) < 0.01f);
    }

    [Fact]
    public void ShootHeldFiresOneBulletPerShootSpeedAndNoneWhilePaused()
    {
        _input.SetButton("Shoot", true);
        Run(1);
        // One second of held Shoot must give 8 to 10 bullets.
        Assert.InRange(Count("Bullet(Clone)"), 8, 10);

        _input.SetButton("Pause", true);
        Run(1);
        // Counted a second into the pause; the next second must add no bullet.
        int fired = Count("Bullet(Clone)");
        Run(1);
        Assert.True(PauseMenu.Instance.IsPaused());
        Assert.Equal(fired, Count("Bullet(Clone)"));
    }

    [Fact]
    public void InputManagerReadsEachActionOfPlayerZero()
    {
        _input.SetAxis("Movement", 0.5f);
        _input.SetAxis("AimHorizontal", 0.25f);
        _input.SetAxis("AimVertical", -1);
        foreach (var button in Buttons) _input.SetButton(button, true);
        var input = InputManager.Instance;
        Run(1 / 60f);
        Assert.Equal((0.5f, 0.25f, -1f), (input.GetMovement(), input.GetHorizontalAim(), input.GetVerticalAim()));
        Assert.Equal((true, true, true, true), (input.Shoot(), input.Jump(), input.Pause(), input.Play()));
        Run(1 / 60f);
        // On the second frame only Shoot still reads true, so Shoot follows the held button while
        // Jump, Pause and Play report only the frame the button goes down.
        Assert.Equal((true, false, false, false), (input.Shoot(), input.Jump(), input.Pause(), input.Play()));
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsAndTheBossComesOnceAfterTwoMinutes()
    {
        // The text shows whole minutes and two-digit seconds, and no boss exists yet.
        Run(119.5f);
        Assert.Equal("1:59", Scene.TimerText.text);
        Assert.Null(Object.FindObjectOfType<Hitler>());
        Run(5);
        Assert.Equal("2:04", Scene.TimerText.text);
        // Five seconds on, exactly one boss clone exists.
        Assert.Equal(1, Count("Hitler(Clone)"));
    }

    [Fact]
    public void WavesComeBackWithANewForceAndScenerySpawnsMovesAndGoes()
    {
        var wave = Object.FindObjectOfType<WaveMachine>().waves[0];
        var crest = Child(wave.transform, "WaveCrest").GetComponent<VectorGridForce>();
        Run(1 / 60f);
        // Ramps spawned by the first frame, with their z then, to track them later.
        var firstSpawned = All<Ramp>();
        var startZ = firstSpawned.ToDictionary(r => r, r => r.transform.position.z);
        Assert.Contains(firstSpawned, r => r.name.StartsWith("Island"));
        Assert.Contains(firstSpawned, r => r.name == "Ramp(Clone)");

        Run(4.1f);
        // 246 frames later the wave is back between z 95 and 100, and its force and crest radius
        // now differ from 0.2 and 0.3.
        Assert.InRange(wave.transform.position.z, 95, 100);
        Assert.NotEqual(0.2f, wave.GetComponent<VectorGridForce>().m_ForceScale);
        Assert.NotEqual(0.3f, crest.m_Radius);
        // Each first ramp has moved 20.5 toward lower z, which a steady five units a second over
        // 4.1 s gives; checked to one decimal.
        Assert.All(firstSpawned, r => Assert.Equal(startZ[r] - 20.5f, r.transform.position.z, 1));

        Run(21);
        // == null is true for destroyed objects, so 21 s more must have removed every first ramp
        // while new islands keep coming.
        Assert.All(firstSpawned, r => Assert.True(r == null));
        Assert.Contains(All<Ramp>(), r => r.name.StartsWith("Island"));

        // The wave itself is rebuilt once per reset: never two wave ramps on one spot.
        for (int i = 0; i < 30; i++)
        {
            var before = All<Ramp>();
            Object.FindObjectOfType<WaveMachine>().ResetWave(wave);
            // At most one new ramp may stand ten units behind the wave after a reset.
            Assert.InRange(All<Ramp>().Except(before).Count(r => r.transform.position.Equals(wave.transform.position - Vector3.forward * 10)), 0, 1);
        }
    }

    [Fact]
    public void SubmarineWaitsUnderWaterRisesHurtsThePlayerAndIsShotDown()
    {
        StopSpawning();
        var submarine = Object.FindObjectOfType<Submarine>();
        var player = Object.FindObjectOfType<PlayerController>();
        // After 60 s the submarine still waits at y -70; 5 s later it has risen to between -2.5
        // and -1.
        Run(60);
        Assert.Equal(-70, submarine.transform.position.y);
        Run(5);
        Assert.InRange(submarine.transform.position.y, -2.5f, -1);

        Assert.False(player.IsRespawning());
        // Putting the player on the submarine must start a respawn.
        player.transform.position = submarine.transform.position;
        Run(0.1f);
        Assert.True(player.IsRespawning());

        // The player is moved off the submarine before the shot.
        player.transform.position = Vector3.zero;
        Shoot(submarine.transform.position);
        Run(0.1f);
        var deathSound = submarine.GetComponent<AudioSource>();
        Assert.True(submarine.IsDead() && deathSound.isPlaying && deathSound.clip != null);
        // The kill adds 100 points and one explosion.
        Assert.Equal("100", Scene.ScoreText.text);
        Assert.Equal(1, Count("Explosion(Clone)"));
        // With the 0.1 s before, the submarine is still there 2.9 s after the shot and gone by 3.1
        // s.
        Run(2.8f);
        Assert.False(submarine == null);
        Run(0.2f);
        Assert.True(submarine == null);
    }

    [Fact]
    public void SurfNaziSurfsFiresUntilZEightAndDiesWhenShot()
    {
        // 183 frames: the first surf nazi is in the scene before spawning stops.
        Run(3.05f);
        StopSpawning();
        var nazi = Object.FindObjectOfType<SurfNazi>();
        Assert.Equal(50, nazi.transform.position.z, 0);
        Assert.Equal(1, Count("EnemyBullet(Clone)"));
        // z 50 is checked to whole units; its single bullet flies until it is destroyed, and then
        // the player must be respawning.
        var enemyBullet = All<Bullet>().Single(b => !b.IsPlayerBullet());
        while (enemyBullet != null) Run(1 / 60f);
        Assert.True(Object.FindObjectOfType<PlayerController>().IsRespawning());

        while (nazi.transform.position.z >= 8) Run(1 / 60f);
        // Once below z 8 it faces within 20 degrees of straight ahead, and in the next 2 s fires
        // no new bullet.
        Assert.InRange(nazi.transform.localEulerAngles.y, -20, 20);
        var fired = All<Bullet>();
        Run(2);
        Assert.All(All<Bullet>(), b => Assert.Contains(b, fired));

        Shoot(nazi.transform.position);
        Run(0.1f);
        // The shot gives 50 points, the Dead trigger and a hidden gun; gravity only comes on 0.6 s
        // later.
        Assert.Equal("50", Scene.ScoreText.text);
        Assert.Equal("Dead", nazi.GetComponent<Animator>().lastTrigger);
        Assert.False(Child(nazi, "NaziGun").GetComponent<Renderer>().enabled);
        Assert.False(nazi.GetComponent<Rigidbody>().useGravity);
        Run(0.6f);
        Assert.True(nazi.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void BossRisesLosesShadesThenEyesThenSpinsSinksAndShowsTheWinScreen()
    {
        Object.FindObjectOfType<EnemySpawner>().SpawnBoss();
        StopSpawning();
        var boss = Object.FindObjectOfType<Hitler>();
        Assert.Equal(-70, boss.transform.position.y);
        Run(4.5f);
        // The boss starts at y -70 and is up at -5, to one decimal, 4.5 s later.
        Assert.Equal(-5, boss.transform.position.y, 1);

        var shades = Object.FindObjectOfType<HitlerShades>();
        shades.USA();
        // Checked before each shot: the rigged shades show for the first ten checks and are gone
        // from the eleventh, so the tenth hit takes them off; no Dead trigger comes before the
        // twentieth hit.
        for (int hit = 1; hit <= 20; hit++)
        {
            Assert.True(Child(shades, "RiggedShades").activeSelf == hit <= 10);
            Assert.NotEqual("Dead", boss.GetComponent<Animator>().lastTrigger);
            Shoot(shades.transform.position);
            Run(0.05f);
        }
        // The twentieth hit kills: falling shades and the Dead trigger.
        Assert.True(Child(shades, "FallingShades").activeSelf);
        Assert.Equal("Dead", boss.GetComponent<Animator>().lastTrigger);
        // A yaw change within 0.1 s shows the spin; 4.5 s later the boss is back at -70 and the
        // win panel shows.
        float yaw = boss.transform.localEulerAngles.y;
        Run(0.1f);
        Assert.NotEqual(yaw, boss.transform.localEulerAngles.y);
        Run(4.5f);
        Assert.Equal(-70, boss.transform.position.y);
        Assert.True(Child(WinScreen.Instance, "WinPanel").activeSelf);
    }

    [Fact]
    public void HomingMissileTurnsTowardThePlayerWhoRespawnsAndIsReArmed()
    {
        Object.FindObjectOfType<EnemySpawner>().SpawnBoss();
        StopSpawning();
        var player = Object.FindObjectOfType<PlayerController>();
        while (Count("HitlerMissile(Clone)") == 0) Run(1 / 60f);
        var missile = Object.FindObjectOfType<HitlerMissile>();
        Run(0.3f);
        player.transform.position = new Vector3(8, 0, 0);
        // Length of the cross product of the missile's forward with the unit direction to the
        // player; for a unit forward this is the sine of the angle between them, so a smaller
        // value after 0.3 s means it turned toward the player while that angle stays under 90
        // degrees.
        float Off() => Vector3.Cross(missile.transform.forward, (player.transform.position - missile.transform.position).normalized).magnitude;
        float before = Off();
        Run(0.3f);
        Assert.True(Off() < before);

        while (missile != null) Run(1 / 60f);
        Assert.True(player.IsRespawning());
        // With the gun disarmed, 2.1 s after the hit must have set _canShoot again.
        var gun = Object.FindObjectOfType<Gun>().Set("_canShoot", false);
        Run(2.1f);
        Assert.True(Get<bool>(gun, "_canShoot"));
    }

    [Fact]
    public void WinScreenScrollsItsTextAndLoadsSceneZero()
    {
        // -1 marks that no scene has been loaded yet.
        SceneManager.loadedSceneIndex = -1;
        Run(1 / 60f);
        var text = Child(WinScreen.Instance, "WinText").transform;
        // The text starts at local y -550; 7.5 s after ShowWinScreen it is near -175, 375 higher,
        // which fifty units a second gives if steady.
        Assert.Equal(-550, text.localPosition.y);
        WinScreen.Instance.ShowWinScreen();
        Run(7.5f);
        Assert.InRange(text.localPosition.y, -176, -174);
        // No load 18.5 s after the show, scene 0 by 19.1 s, with the Score object gone.
        Run(11);
        Assert.Equal(-1, SceneManager.loadedSceneIndex);
        Run(0.6f);
        Assert.Equal(0, SceneManager.loadedSceneIndex);
        Assert.True(Object.FindObjectOfType<Score>() == null);
    }

    [Fact]
    public void PauseStopsGameTimeUntilPauseOrPlay()
    {
        foreach (var resume in new[] { "Pause", "Play" })
        {
            // Pause is released before the resume press, so pressing Pause again counts as a new
            // press on the frame it goes down.
            _input.SetButton("Pause", true);
            Run(1 / 60f);
            _input.SetButton("Pause", false);
            // Game time must not move for a second while paused, and must move again once resumed.
            float time = Time.time;
            Run(1);
            Assert.Equal(time, Time.time);
            Assert.True(Child(PauseMenu.Instance, "PausePanel").activeSelf);
            _input.SetButton(resume, true);
            Run(1);
            _input.SetButton(resume, false);
            Assert.True(Time.time > time);
            Assert.False(PauseMenu.Instance.IsPaused());
        }
    }

    [Fact]
    public void PlayerMovesSidewaysAndJumps()
    {
        StopSpawning();
        var player = Object.FindObjectOfType<PlayerController>().transform;
        // One second of full movement takes the player to about x 10; half a second of Jump
        // reaches about y 3, and 0.6 s more lands it back at exactly 0.
        _input.SetAxis("Movement", 1);
        Run(1);
        _input.SetAxis("Movement", 0);
        Assert.Equal(10, player.position.x, 0);
        _input.SetButton("Jump", true);
        Run(0.5f);
        Assert.Equal(3, player.position.y, 1);
        Run(0.6f);
        Assert.Equal(0, player.position.y);
    }

    [Fact]
    public void GazePositionShowsWholePixelsAndKeepsTheLastValidPoint()
    {
        var gaze = Object.FindObjectOfType<PrintGazePosition>();
        // 100.6 and 200.4 show as 101 and 200, rounded to whole pixels; the invalid point after it
        // changes nothing.
        EyeTracking.SetGazePoint(new Vector2(100.6f, 200.4f), true);
        Run(1 / 60f);
        EyeTracking.SetGazePoint(new Vector2(5, 5), false);
        Run(1 / 60f);
        Assert.Equal(("x (in px): 101", "y (in px): 200"), (gaze.xCoord.text, gaze.yCoord.text));
    }

    [Fact]
    public void KillYourselfDestroysItsObjectAfterItsTime()
    {
        // A bullet put at y 50 must still exist after 1.9 s and be gone by 2.1 s.
        var bullet = Shoot(new Vector3(0, 50, 0));
        Run(1.9f);
        Assert.False(bullet == null);
        Run(0.2f);
        Assert.True(bullet == null);
    }
}
