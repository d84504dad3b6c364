/*
 * Keeps the sea stocked: it recycles wave objects that pass the reset point and spawns islands and
 * ramps on random timers. Each frame, Update checks every wave against the reset z and counts down
 * two timers. Spawning an item sets its timer to the base time plus between -2 and 5 seconds.
 * Every spawned island or ramp gets resetPoint as its destroy point.
 */
using UnityEngine;

public class WaveMachine : MonoBehaviour {

    public Transform spawnPoint;
    public Transform resetPoint;

    public GameObject waveRamp;

    public GameObject[] waves;

    public GameObject ramp;

    public GameObject[] islands;
    public float timeToSpawnIsland;
    /// <summary>
    /// Both countdowns start at zero, but the spawns in Start set them before the first Update.
    /// </summary>
    private float _currentTimeToSpawnIsland;

    public float timeToSpawnRamp;
    private float _currentTimeToSpawnRamp;
    
    void Start () {
        SpawnIsland();
        SpawnRamp();
    }
	
	void Update () {

        for(int i = 0; i < waves.Length; i++)
        {
            // A wave whose z has passed below resetPoint's z is sent back to the spawn point.
            if(waves[i].transform.position.z < resetPoint.position.z)
            {
                ResetWave(waves[i]);
            }
        }

        // ISLAND SPAWNER
        _currentTimeToSpawnIsland -= Time.deltaTime;
        if (_currentTimeToSpawnIsland < 0)
        {
            SpawnIsland();
        }

        // RAMP SPAWNER
        _currentTimeToSpawnRamp -= Time.deltaTime;
        if (_currentTimeToSpawnRamp < 0)
        {
            SpawnRamp();
        }
    }

    private void SpawnIsland()
    {
        // Islands appear at the spawn point, 4 units up and shifted sideways by -40 to 40 along
        // this object's right.
        var island = Instantiate(islands[Random.Range(0, islands.Length)], spawnPoint.position + transform.right * Random.Range(-40f, 40f) + Vector3.up * 4f, Quaternion.identity);

        // Islands whose names contain "with Tree" get a ramp in front of them half the time; the
        // other islands are tipped -90 degrees about x instead.
        if (island.transform.name.Contains("with Tree"))
        {
            if (Random.Range(0f, 1f) > 0.5)
            {
                SpawnRamp(island.transform);
            }
        }
        else
        {
            island.transform.rotation *= Quaternion.AngleAxis(-90, Vector3.right);
        }

        island.transform.Rotate(island.transform.up, Random.Range(0f, 360f));

        island.GetComponent<Ramp>().destroyPoint = resetPoint;
        // With no ramp prefab set, the island's own Ramp speed is set to 5.
        if (!ramp)
        {
            island.GetComponent<Ramp>().speed = 5F;
        }
        // For example, with timeToSpawnIsland at 10 the next island comes 8 to 15 seconds later.
        _currentTimeToSpawnIsland = timeToSpawnIsland + Random.Range(-2f, 5f);
    }

    private void SpawnRamp()
    {
        if (!ramp)
            return;

        var spawnedRamp = Instantiate(ramp, spawnPoint.position + transform.right * Random.Range(-40f, 40f) + Vector3.up * 4f, Quaternion.identity * Quaternion.AngleAxis(-90, Vector3.right));
        spawnedRamp.transform.Rotate(Vector3.forward, 180f);

        spawnedRamp.GetComponent<Ramp>().destroyPoint = resetPoint;

        _currentTimeToSpawnRamp = timeToSpawnRamp + Random.Range(-2f, 5f);
    }

    private void SpawnRamp(Transform islandToBeInFrontOf)
    {
        if (!ramp)
            return;

        // The ramp is placed 25 units toward negative z from the island, shifted sideways by -20
        // to 20.
        var spawnedRamp = Instantiate(ramp, islandToBeInFrontOf.position + transform.right * Random.Range(-20f, 20f) - Vector3.forward * 25f, Quaternion.identity * Quaternion.AngleAxis(-90, Vector3.right));
        spawnedRamp.transform.Rotate(Vector3.forward, 180f);

        spawnedRamp.GetComponent<Ramp>().destroyPoint = resetPoint;

        // This also resets the ramp timer, so a ramp placed with an island delays the next timed
        // ramp.
        _currentTimeToSpawnRamp = timeToSpawnRamp + Random.Range(-2f, 5f);
    }

    public void ResetWave(GameObject waveToReset)
    {
        // The wave keeps the spawn point's y and z and gets a random whole-number x offset from
        // -40 to 39.
        waveToReset.transform.position = spawnPoint.position + new Vector3(Random.Range(-40, 40), 0, 0);

        BuildNewWave(waveToReset);
        
        // The child waves are built anew as well.
        // The lookup also returns the wave's own component, which is built above.
        var childObjects = waveToReset.GetComponentsInChildren<VectorGridForce>();
        for(int i = 0; i < childObjects.Length; i++)
        {
            if (childObjects[i].gameObject != waveToReset)
                BuildNewWave(childObjects[i].gameObject);
        }
    }

    private void BuildNewWave(GameObject waveToReset)
    {
        waveToReset.GetComponent<VectorGridForce>().m_ForceScale = Random.Range(0.0075f, 0.5f);
        // The radius is drawn from 0.1 to 0.75, so it passes the 0.4 threshold below in about 54%
        // of draws.
        waveToReset.GetComponent<VectorGridForce>().m_Radius = Random.Range(0.1f, 0.75f);

        if (waveToReset.GetComponent<VectorGridForce>().m_Radius > 0.4)
        {
            // A large wave gets a ramp 10 units toward negative z from it.
            var spawnedRamp = Instantiate(waveRamp, waveToReset.transform.position - Vector3.forward * 10, Quaternion.identity);
            var rampScript = spawnedRamp.GetComponent<Ramp>();

            // A wave object with no Wave of its own takes the speed from a Wave on its parents, so
            // its ramp moves at the wave's speed.
            if (waveToReset.GetComponent<Wave>())
            {
                rampScript.speed = waveToReset.GetComponent<Wave>().GetSpeed();
            }
            else
            {
                rampScript.speed = waveToReset.GetComponentInParent<Wave>().GetSpeed();
            }
            rampScript.destroyPoint = resetPoint;
        }

    }
}
