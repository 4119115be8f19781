using UnityEngine;

public class CheckAspectRatio : MonoBehaviour
{

    public GameObject CameraHD;
    public GameObject CameraTablet;

    float aspectRatio;

    // Use this for initialization
    void Start ()
    {
        // get the aspect ratio of the current device
        aspectRatio = ((float)Screen.width / Screen.height);

        //check aspect ratio
        if (aspectRatio >= 1.6f)
        // display on HD WideScreen device
        {
            // activate HD camera
            CameraHD.SetActive(true);

            // disable Tablet camera
            CameraTablet.SetActive(false);
        }
        else
        // display on Tablet device
        {
            // disable HD camera
            CameraHD.SetActive(false);

            // activate Tablet camera
            CameraTablet.SetActive(true);
        }
    }
}
