/*
 * Starts loading the scene at indexScene in the background on Start, holding activation back.
 * ActiveScene releases it, either at once or after a coroutine waits for loading to reach its held
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private AsyncOperation sceneToLoad;

    [SerializeField]
    private int indexScene;

    void Start()
    {
        StartCoroutine(loadLevelT(2));
    }

    void Update()
    {

    }
    private IEnumerator loadLevelT(int index)
    {
        sceneToLoad = SceneManager.LoadSceneAsync(indexScene);
        // With activation held, Unity stops progress at 0.9 and isDone stays false, so the scene
        // does not appear until allowSceneActivation becomes true.
        sceneToLoad.allowSceneActivation = false;

        yield return null;
    }

    public void ActiveScene()
    {
        if (sceneToLoad.isDone)
        {
            sceneToLoad.allowSceneActivation = true;
        }
        else
            StartCoroutine(ActiveLoading());
    }

    private IEnumerator ActiveLoading()
    {
        bool done = false;
        while (!sceneToLoad.isDone && !done)
        {
            // 0.9 is where Unity pauses a load whose activation is held, so reaching it means only
            // activation remains.
            if (sceneToLoad.progress >= 0.9f)
                done = true;

            yield return null;
        }
        sceneToLoad.allowSceneActivation = true;

    }
}
