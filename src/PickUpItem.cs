/*
 * A collectible that animates while the game runs and, on contact with an object tagged Player,
 * reports to VRGame, plays the pickup sound, starts its spawner's respawn timer and deactivates
 * itself. In CollectedItem mode the pickup raises the collected count; in any other game type it
 * adds fuel instead.
 */
using UnityEngine;
using System;

public class PickUpItem : MonoBehaviour
{
    VRGame GS;
    public PickUpItemsSpawn ItemSpawn;
    public SpriteRenderer itemSprite;
    public Sprite[] pickUpItemViews;

    [Header("Settings for item")]
    public bool isBillBoard;
    public bool isRotate;
    public bool isMoved;

    [Header("Settings for Rotation")]
    public float speedRotation;

    [Header("Settings for Rotation")]
    public float speedMove;
    public float minHeight;
    public float maxHeight;
    Vector3 direction = Vector3.up;
    bool isEnter;

    Transform cameraTransform;

    void Start()
    {
        GS = VRGame.Instance;
        RandomPickUpItem();
        cameraTransform = Camera.main.transform;
    }

    void Update()
    {
        if (GS.isStart)
        {
            AnimationSprite2d();
        }
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
    /// picked; an empty array makes the indexing throw.
    /// </summary>
    void RandomPickUpItem()
    {
        itemSprite.sprite = pickUpItemViews[UnityEngine.Random.Range(0, pickUpItemViews.Length)];
    }

    void AnimationSprite2d()
    {
        // Billboarding replaces both the bobbing and the spin, because those run only in the else
        // branch.
        if (isBillBoard)
        {
            transform.LookAt(cameraTransform);
        }
        else
        {
            // The item bobs between minHeight and maxHeight and flips direction at each bound;
            // with bounds 0 and 1 and speedMove 0.5, one sweep takes about two seconds.
            if (isMoved)
            {
                if (transform.localPosition.y <= minHeight)
                {
                    direction = Vector3.up;
                }
                else if (transform.localPosition.y >= maxHeight)
                {
                    direction = Vector3.down;
                }
                transform.Translate(direction * Time.deltaTime * speedMove);
            }

            if (isRotate)
            {
                // Spins at 100 × speedRotation degrees per second around the local up axis.
                transform.Rotate(Vector3.up, 100f * Time.deltaTime * speedRotation);
            }
        }
    }

    void PickUpThisItem()
    {
        GS.IncraseCountPickUpItems();
        VRAudioPlayer.Instance.PlaySound(GS.pickUpItemSound);
        ItemSpawn.SetTimer();
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider col)
    {
        if (GS.gameType == GameType.CollectedItem)
        {
            if (col.CompareTag("Player"))
            {
                PickUpThisItem();
            }
        }
        else if (col.CompareTag("Player"))
        {
            GS.IncraseFuelValue();
            VRAudioPlayer.Instance.PlaySound(GS.pickUpItemSound);
            ItemSpawn.SetTimer();
            gameObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (GS.gameType == GameType.CollectedItem)
        {
            if (col.CompareTag("Player"))
            {
                isEnter = false;
            }
        }
    }
}
