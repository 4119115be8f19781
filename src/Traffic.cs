/*
 * Holds the bot prefabs and waypoint routes for traffic and exposes the most recently awakened
 * instance through Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityStandardAssets.Utility;

public class Traffic : MonoBehaviour
{
    public static Traffic Instance;
    public bool isEnable;

    [Header("Settings for Bots")]
    public bool debugModeWaypoint;
    public GameObject[] botsPrefabs;
    public List<WaypointCircuit> routes = new List<WaypointCircuit>();

    public GameObject GetRandomBotPrefab()
    {
        // Picks uniformly among all prefabs; an empty array makes the indexing throw.
        return botsPrefabs[UnityEngine.Random.Range(0, botsPrefabs.Length)];
    }

    void Awake()
    {
        Instance = this;
    }
}
