/*
 * Counts down a respawn delay after an item is taken and reactivates itemModel when it expires;
 * SetTimer arms the countdown, and Update runs it only while isSpawn is false.
 */
using UnityEngine;

public class PickUpItemsSpawn : MonoBehaviour
{
    public GameObject itemModel;
    public float timeToRespawn;
    public float respawnTimer;
    public bool isSpawn;

    void Start()
    {
        isSpawn = true;
    }

    void Update()
    {
        if (!isSpawn)
        {
            UpdateTimer();
        }
    }

    void UpdateTimer()
    {
        if (respawnTimer > 0f)
        {
            respawnTimer -= Time.deltaTime;
        }
        else
        {
            isSpawn = true;
            itemModel.SetActive(true);
        }
    }

    public void SetTimer()
    {
        respawnTimer = timeToRespawn;
        isSpawn = false;
    }
}
