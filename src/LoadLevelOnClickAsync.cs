/*
 * On an NGUI click, starts loading the named scene asynchronously and, if a LoadingScreen exists,
 * runs its label coroutine while waiting.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Examples/Load Level On Click Async")]
public class LoadLevelOnClickAsync : MonoBehaviour
{
    void OnClick()
    {
        // A null or empty levelName makes the click do nothing.
        if (!string.IsNullOrEmpty(levelName))
        {
            StartCoroutine(LoadNewLevel());
        }
    }

    IEnumerator LoadNewLevel()
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);

        if (LoadingScreen.Instance)
        {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());

            yield return async;
        }
    }

    public string levelName;
}
