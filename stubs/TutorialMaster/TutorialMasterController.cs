// Stand-in for Tutorial Master, the tutorial plugin: starting a tutorial shows that tutorial's object.
using UnityEngine;

public class TutorialMasterController : MonoBehaviour
{
    public static TutorialMasterController Instance;
    public GameObject[] tutorials = new GameObject[0];

    void Awake()
    {
        Instance = this;
    }

    public void StartTutorial(int index)
    {
        tutorials[index].SetActive(true);
    }
}
