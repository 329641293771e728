/*
 * Loads scenes through a singleton. The static LoadScene stores the build index and mode on the
 * instance, then runs a coroutine that loads the scene asynchronously between LoadingController's
 * mask trigger and loadingDone. While a tutorial is active, only the tutorial's current or next
 * scene may load. On Start the title screen is added if it is not already loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MasterController : SingletonMonoBehavior<MasterController>
{
    public LoadingController loadingCtrl;

    public int scene;
    public LoadSceneMode _mode;

    public bool loadTitleOnStart = true;

    void Start()
    {
        if (loadTitleOnStart)
        {
            if (!GetScene(SceneIndex.TITLE_SCREEN).isLoaded)
            {
                LoadScene(SceneIndex.TITLE_SCREEN, LoadSceneMode.Additive);
            }
        }
    }

    public static Scene GetScene(SceneIndex index)
    {
        return SceneManager.GetSceneByBuildIndex((int)index);
    }

    public static void LoadScene(SceneIndex index, LoadSceneMode mode = LoadSceneMode.Single)
    {
        // During a tutorial, a call for any other scene is dropped silently: no mask is shown and
        // no load starts.
        if (!TutorialController.IsTutorialActive() || TutorialController.NextScene() == index || TutorialController.CurrentScene() == index)
        {
            LoadingController.triggerLoadingMask();
            // The coroutine is started by name with no arguments, so it reads the target from
            // these instance fields.
            instance._mode = mode;
            instance.scene = (int)index;
            instance.StartCoroutine("LoadNewScene");
        }
    }

    public static void LoadSceneSingle(SceneIndex index)
    {
        LoadScene(index, LoadSceneMode.Single);
    }

    public static void LoadSceneAdditive(SceneIndex index)
    {
        LoadScene(index, LoadSceneMode.Additive);
    }

    public static void SetActiveScene(SceneIndex index)
    {
        SceneManager.SetActiveScene(GetScene(index));
    }

    IEnumerator LoadNewScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(scene, _mode);
        while (!async.isDone)
        {
            yield return null;
        }

        LoadingController.loadingDone();
    }
}
