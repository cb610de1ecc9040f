using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the game from scene to scene: the menu to a fight and back.
/// </summary>
public class LoadingManager : Singleton<LoadingManager>
{
    /// <summary>
    /// The animated loading screen, shown over the old scene while the next one loads.
    /// </summary>
    public GameObject loadingAnimation;

    /// <summary>
    /// Shows the loading animation, then loads sceneName in place of the current scene.
    /// </summary>
    public void LoadingSceneWithAnimation(string sceneName)
    {
        if (loadingAnimation != null)
        {
            loadingAnimation.SetActive(true);
        }
        SceneManager.LoadScene(sceneName);
    }
}
