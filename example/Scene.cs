using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game's scene file would hold: its objects, their serialized fields and the prefabs.
/// Art is a blank placeholder: no meshes, and the sounds are empty clips.
/// </summary>
public static class Scene
{
    private const int AimLayer = 8;
    public static Text TimerText, ScoreText;

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    private static GameObject Prefab(string name, float timeToDie)
    {
        var prefab = new GameObject(name) { prefab = true };
        prefab.AddComponent<KillYourself>().timeToDie = timeToDie;
        return prefab;
    }

    private static Collider Box(GameObject owner, float x, float y, float z, bool isTrigger = false)
    {
        var box = owner.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = isTrigger;
        return box;
    }

    private static VectorGridForce Force(GameObject owner)
    {
        var force = owner.AddComponent<VectorGridForce>();
        force.m_ForceScale = 0.2f;
        force.m_Radius = 0.3f;
        return force;
    }

    private static Ramp Scenery(string name, float speed)
    {
        var scenery = new GameObject(name) { prefab = true }.AddComponent<Ramp>();
        scenery.speed = speed;
        return scenery;
    }

    public static void Build()
    {
        Engine.Clear();
        Random.InitState(1);
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        var curve = AnimationCurve.Linear(0, 0, 1, 1);
        var particles = Prefab("Particles", 0.5f);
        var explosion = Prefab("Explosion", 2);

        Make("Main Camera", null, 0, 1, -8).AddComponent<Camera>();
        Make("InputManager").AddComponent<InputManager>();

        var aimPlane = Make("AimPlane", null, 0, 1, 30).AddComponent<AimPlane>();
        aimPlane.aimPoint = Make("AimPoint", null, 0, 1, 30);
        var aimCollider = Make("AimPlaneCollider", aimPlane.transform);
        aimCollider.layer = AimLayer;
        Box(aimCollider, 80, 40, 0.1f);

        var pauseMenu = Make("PauseMenu");
        pauseMenu.AddComponent<PauseMenu>().Set("_pausePanel", Make("PausePanel", pauseMenu.transform));
        ScoreText = Make("Score").AddComponent<Text>();
        ScoreText.text = "0";
        ScoreText.gameObject.AddComponent<Score>().Set("_scoreText", ScoreText);
        TimerText = Make("Timer").AddComponent<Text>();
        TimerText.gameObject.AddComponent<Timer>().Set("_timerText", TimerText);
        Make("AudioLibrary").AddComponent<AudioLibrary>()
            .Set("_enemyDeathSounds", new[] { new AudioClip { name = "Scream" }, new AudioClip { name = "Splash" } });

        var player = Make("Player");
        Box(player, 2, 3, 2);
        var gunObject = Make("Gun", player.transform, 0, 1, 0);
        var bullet = Prefab("Bullet", 2);
        bullet.AddComponent<Bullet>();
        Box(bullet, 0.3f, 0.3f, 0.3f, true);
        var gun = gunObject.AddComponent<Gun>()
            .Set("_lowerBack", Make("LowerBack", player.transform, 0, 0.8f, 0).transform)
            .Set("_layerMask", (LayerMask)(1 << AimLayer));
        gun.bullet = bullet;
        gun.bulletSpawn = Make("BulletSpawn", gunObject.transform, 0, 0, 1).transform;
        gun.rotateSpeed = 10;
        player.AddComponent<PlayerController>().Set("_gun", gun);

        var enemyBullet = Prefab("EnemyBullet", 5);
        enemyBullet.AddComponent<Bullet>().Set("_speed", 20f).Set("_isPlayerBullet", false);
        Box(enemyBullet, 0.3f, 0.3f, 0.3f, true);
        var surfNazi = Prefab("SurfNazi", 15);
        surfNazi.AddComponent<Rigidbody>().useGravity = false;
        Box(surfNazi, 2, 4, 2);
        surfNazi.AddComponent<SurfNazi>()
            .Set("_animator", surfNazi.AddComponent<Animator>())
            .Set("_gunRenderer", Make("NaziGun", surfNazi.transform, 0.5f, 1, 0).AddComponent<Renderer>())
            .Set("_enemyBulletPrefab", enemyBullet.transform)
            .Set("_bulletSpawn", Make("BulletSpawn", surfNazi.transform, 0.5f, 1, -1).transform)
            .Set("_particlesOnHit", particles)
            .Set("_scoreAmount", 50);

        var missile = Prefab("HitlerMissile", 10);
        missile.AddComponent<HitlerMissile>();
        Box(missile, 1, 1, 1, true);
        var boss = new GameObject("Hitler") { prefab = true };
        var shades = Make("Shades", boss.transform, 0, 6, 0);
        Box(shades, 4, 4, 2);
        var fallingShades = Make("FallingShades", shades.transform);
        fallingShades.AddComponent<Rigidbody>();
        var hitler = boss.AddComponent<Hitler>()
            .Set("_hitlerAnimator", boss.AddComponent<Animator>())
            .Set("_missileSpawnPoint", Make("MissileSpawnPoint", boss.transform, 0, 6, -2).transform)
            .Set("_missilPrefab", missile.transform)
            .Set("_animationCurve", curve);
        hitler.Set("_shades", shades.AddComponent<HitlerShades>()
            .Set("_hitler", hitler)
            .Set("_particlesOnHit", particles)
            .Set("_riggedShades", Make("RiggedShades", shades.transform).transform)
            .Set("_fallingShades", fallingShades.transform));

        Make("EnemySpawner", null, 0, 0, 50).AddComponent<EnemySpawner>()
            .Set("_surfNaziPrefab", surfNazi)
            .Set("_bossPrefab", boss);

        var submarine = Make("Submarine");
        Force(submarine);
        Box(submarine, 6, 8, 6);
        submarine.AddComponent<Submarine>()
            .Set("_animationCurve", curve)
            .Set("_particlesOnHit", particles)
            .Set("_explosion", explosion);

        var waveMachine = Make("WaveMachine").AddComponent<WaveMachine>();
        waveMachine.spawnPoint = Make("SpawnPoint", null, 0, 0, 100).transform;
        waveMachine.resetPoint = Make("ResetPoint", null, 0, 0, -20).transform;
        waveMachine.waves = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var wave = Make("Wave", null, 0, 0, 20 + 40 * i);
            wave.AddComponent<Wave>().Set("_waveSpeed", 10f);
            Force(wave);
            Force(Make("WaveCrest", wave.transform, 10));
            waveMachine.waves[i] = wave;
        }
        waveMachine.islands = new[] { Scenery("Island", 5).gameObject, Scenery("Island with Tree", 5).gameObject };
        waveMachine.ramp = Scenery("Ramp", 5).gameObject;
        waveMachine.waveRamp = Scenery("WaveRamp", 10).gameObject;
        waveMachine.timeToSpawnIsland = 10;
        waveMachine.timeToSpawnRamp = 8;

        var winScreen = Make("WinScreen");
        var winPanel = Make("WinPanel", winScreen.transform);
        winScreen.AddComponent<WinScreen>()
            .Set("_winPanel", winPanel)
            .Set("_winText", Make("WinText", winPanel.transform).transform);

        var gaze = Make("PrintGazePosition").AddComponent<PrintGazePosition>();
        gaze.xCoord = Make("GazeX").AddComponent<Text>();
        gaze.yCoord = Make("GazeY").AddComponent<Text>();
    }
}
