/*
 * Destroys its GameObject once timeToDie, reduced by each frame's time, drops below zero; a value
 * of 0 destroys it on the first Update.
 */
using UnityEngine;

public class KillYourself : MonoBehaviour
{
    public float timeToDie;

    void Update()
    {
        timeToDie -= Time.deltaTime;
        if (timeToDie < 0)
        {
            Destroy(gameObject);
        }
    }
}
