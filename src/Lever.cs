using UnityEngine;

public class Lever : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The lever hands its sprite to VRGame in Start, so VRGame.Instance must exist by then.
        VRGame.Instance.SetLeverSprite(GetComponent<UI2DSprite>());
	}
}
