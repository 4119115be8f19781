/*
 * Shows a loading panel while Unity reports a level load in progress and hides it afterwards,
 * polling Application.isLoadingLevel every frame from Update. Show and Hide set the panel and
 * isShown together, so Update acts only when the loading state changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;

    public bool dontDestroy;
    public GameObject loadingScreen;
    public UILabel loadingLabel;
    public string labelPerfix = "Loading";
    public float labelUpdateTime = 1f;
    public bool isShown;
    float labelUpdateTimer;
    int currentPoints;
    int maxPoints = 3;

    /// <summary>
    /// With dontDestroy set, the first instance survives scene loads and any later one destroys
    /// itself; otherwise each new instance replaces Instance.
    /// </summary>
    void Awake()
    {
        if (dontDestroy)
        {
            DontDestroyOnLoad(gameObject);
            if (Instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
            }
        }
        else
        {
            Instance = this;
        }
        loadingScreen.SetActive(false);
        loadingLabel.text = labelPerfix;
    }

    void Update()
    {
        if(Application.isLoadingLevel && !isShown)
        {
            Show();
        }
        else if(!Application.isLoadingLevel && isShown)
        {
            Hide();
        }
    }

    public void Show()
    {
        loadingScreen.SetActive(true);
        isShown = true;
        loadingLabel.text = labelPerfix;
    }

    public void Hide()
    {
        loadingScreen.SetActive(false);
        isShown = false;
        labelUpdateTimer = 0;
        loadingLabel.text = labelPerfix;
        currentPoints = 0;
        StopCoroutine("LabelUpdate");
    }

    /// <summary>
    /// Waits labelUpdateTime in real time, unaffected by timeScale, then adds a dot: with maxPoints
    /// 3 the label runs "Loading", "Loading.", "Loading..", "Loading..." and the fourth tick resets
    /// it. It restarts itself by name, which lets Hide end the chain with
    /// StopCoroutine("LabelUpdate").
    /// </summary>
    public IEnumerator LabelUpdate()
    {
        yield return new WaitForSecondsRealtime(labelUpdateTime);
        currentPoints++;
        if (currentPoints > maxPoints)
        {
            currentPoints = 0;
            loadingLabel.text = labelPerfix;
        }
        else
        {
            loadingLabel.text += ".";
        }
        StartCoroutine("LabelUpdate");
    }
}
