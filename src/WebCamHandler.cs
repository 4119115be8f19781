/*
 * Shows a device camera feed on the UITexture attached to this object. Start asks for camera
 * permission and, if it is granted, creates a texture at the requested size and 24 fps, playing it
 * unless disableOnStart is set. OnEnable and OnDisable start and stop the feed only when
 * disableOnStart is false. SwitchModeCamera swaps between the first two devices, and resultString
 * records the permission outcome.
 */
using UnityEngine;
using System.Collections;

public class WebCamHandler : MonoBehaviour {

    public static WebCamHandler Instance;

    public bool disableOnStart;
    public bool iosFix;

    private WebCamTexture webcam;
	private UITexture texture;

    private WebCamDevice[] devices;
    string deviceName;
    public int requestWidth = 320;
    public int requestHeight = 240;  
    private WebCamTexture wct;
    private string resultString ;
    bool update;
    private Color32[] data;
    bool frontCamera;

    void OnEnable(){
        if (!disableOnStart)
            StartWebCam();
    }

    void OnDisable(){
        if (!disableOnStart)
            StopWebCam();
    }

    void Awake() {
        Instance = this;
		texture = this.GetComponent<UITexture>();

        IOSFix();
        SwitchOffIfWP8();
    }
    
	IEnumerator Start () {
        
        // Waits for the user's answer to the permission request before touching any device.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam)){
            
            devices = WebCamTexture.devices;
            // wct stays null until permission is granted, so StartWebCam, StopWebCam and
            // SwitchModeCamera check for null first.
            wct = new WebCamTexture(deviceName, requestWidth, requestHeight, 24);
            texture.mainTexture = wct;
            texture.material.mainTexture = wct; 
            if (!disableOnStart)
                wct.Play();
            resultString = "no problems";
        }else{
            resultString = "no permission!";
        }
        
	}
	
	void Update () {
    }

    public void SwitchModeCamera() {
        // Alternates between the first two devices and mirrors the image for the second; with only
        // one device, nothing changes.
        if (wct != null && devices.Length > 1) {
            wct.Stop ();
            if (frontCamera) {
                wct.deviceName = devices [0].name;
                frontCamera = false;
                texture.flip = UIBasicSprite.Flip.Nothing;
            } else {
                wct.deviceName = devices [1].name;
                frontCamera = true;
                texture.flip = UIBasicSprite.Flip.Horizontally;
            }
            wct.Play ();
        }

        IOSFix();
    }

    public void StartWebCam(){       
        if (wct != null && !wct.isPlaying)
        wct.Play();
    }

    public void StopWebCam(){
        if (wct != null && wct.isPlaying)
        wct.Stop();
    }

    void IOSFix(){
    }

    void SwitchOffIfWP8(){
    }
}
