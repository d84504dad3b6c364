using System.Collections;
using UnityEngine;

/// <summary>
/// Brings in a surfing enemy every _spawnTime seconds; the boss comes once, when the Timer asks.
/// </summary>
public class EnemySpawner : Singleton<EnemySpawner>
{
    [SerializeField]
    private GameObject _surfNaziPrefab;
    [SerializeField]
    private GameObject _bossPrefab;
    [SerializeField]
    private float _spawnTime = 3f;

    private bool _bossSpawned = false;

    private void Start()
    {
        StartCoroutine("SpawnEnemies");
    }

    private IEnumerator SpawnEnemies()
    {
        while (true)
        {
            yield return new WaitForSeconds(_spawnTime);

            Instantiate(_surfNaziPrefab, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Called on every frame after 2:00; only the first call spawns.
    /// </summary>
    public void SpawnBoss()
    {
        if (_bossSpawned) return;

        _bossSpawned = true;
        Instantiate(_bossPrefab);
    }
}
