/*
 * Keeps a limited number of traffic bots alive on the waypoint circuit attached to the same
 * object, spawning only while Traffic reports itself enabled. Each spawn uses a random spawn
 * point, hands the circuit to the bot's progress tracker and starts a cooldown of itemSpawnDelay
 * seconds. When the cooldown ends, another bot spawns if the list holds fewer than itemPerRoute.
 * RemoveItem destroys a bot and frees its slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

public class WaypointRoute : MonoBehaviour
{
    public static WaypointRoute Instance;

    public int itemPerRoute = 3;
    public List<GameObject> itemList = new List<GameObject>();
    public float itemSpawnDelay = 5;
    public Transform[] spawnPoints;

    bool startTimer;
    float currentTimer;

    WaypointCircuit currentCircuit;
    Traffic traffic;

	void Awake ()
    {
        Instance = this;
        currentCircuit = this.GetComponent<WaypointCircuit>();
	}
	
	void Start ()
    {
        traffic = Traffic.Instance;
	}

    void Update()
    {
        if (Traffic.Instance.isEnable)
        {
            UpdateDelayTimer();
            CheckForSpawn();
        }
    }

    private void UpdateDelayTimer()
    {
        if (startTimer)
        {
            currentTimer += Time.deltaTime;

            // With a 5-second delay and itemPerRoute 3 on an empty route, bots appear at 0, 5 and
            // 10 seconds.
            if (currentTimer >= itemSpawnDelay)
            {
                currentTimer = 0f;
                startTimer = false;
            }
        }
    }

    private void CheckForSpawn()
    {
        if (!startTimer)
        {
            if (itemList.Count < itemPerRoute) 
            {
                SpawnItem();
            }
        }
    }

    private void SpawnItem()
    {
        Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
        GameObject item = Instantiate(traffic.GetRandomBotPrefab(), spawnPoint.position, spawnPoint.rotation);

        // Without a WaypointCircuit on this object, bots are spawned with no circuit assigned.
        if (currentCircuit)
        {
            item.GetComponent<WaypointProgressTracker>().SetCircuit(currentCircuit);
        }

        itemList.Add(item);
        startTimer = true;
    }

    public void RemoveItem(GameObject item)
    {
        // Dropping the bot from the list lets CheckForSpawn replace it after the next cooldown.
        itemList.Remove(item);
        Destroy(item);
    }
}
