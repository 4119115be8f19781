/*
 * Turns a checkpoint marker toward the main camera each frame once the game has started, and
 * reports it to VRGame when a Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{

    VRGame GS;
    public GameObject billBoardObject;

    void Start()
    {
        GS = VRGame.Instance;
    }

    void Update()
    {

        if (GS.isStart)
        {
            //make checkpoints always face towards the player
            billBoardObject.transform.LookAt(Camera.main.transform.position);
        }

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GS.NextCheckpoint(gameObject);
        }
    }
}
