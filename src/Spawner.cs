using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject parent;
    public GameObject prefabPickUpItem;
    public int sizeX;
    public int sizeZ;
    public int step;
    public int positionY;

    int countStepsX;
    int countStepsZ;

    void Start()
    {
        // Integer division: sizeX 100 and step 10 give 10 steps; step 0 throws.
        countStepsX = sizeX / step;
        countStepsZ = sizeZ / step;

        for (int x = countStepsX; x > 0; x--)
        {
            for (int z = countStepsZ; z > 0; z--)
            {
                // Skips the two outermost indices on each side: with 10 steps only 2 to 8 get
                // items.
                if (x > 1 && x < (countStepsX - 1) && z > 1 && z < (countStepsZ - 1))
                {
                    int positionX = step * x;
                    int positionZ = step * z;

                    Vector3 pos = new Vector3(positionX, positionY, positionZ);
                    RaycastHit hitInfo;
                    // Items sit 2 units above ground hit within 100 units below positionY. Grid
                    // points with no ground get nothing.
                    if (Physics.Raycast(pos, Vector3.down, out hitInfo, 100f))
                    {
                        GameObject itemPickUp = Instantiate(prefabPickUpItem, (hitInfo.point + Vector3.up * 2f), Quaternion.identity);
                        itemPickUp.transform.parent = parent.transform;
                    }
                }
            }
        }
    }
}
