/*
 * Boot loader: Awake picks the first scene from saved flags, then a coroutine instantiates the
 * prefabs at the origin one per frame and loads that scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayCreateInitObjects : MonoBehaviour
{
    [SerializeField]
    private GameObject[] prefabs;
    [SerializeField]
    private string nameScene;

    private void Awake()
    {
        // Only a save with neither the first-open flag nor the aircraft key goes to the intro
        // scene. A save with the aircraft key but no flag gets the flag added and goes to the
        // menu.
        if (!SaveLoadHandler.Exist("TimeFirstOpenGame") && !SaveLoadHandler.Exist(AircraftKind.BoeingP26Peashooter.ToString()))
        {
            nameScene = "Introduce";
            SaveLoadHandler.Save("TimeFirstOpenGame", true);
        }    
        else
        {
            nameScene = "Menu";
            if (!SaveLoadHandler.Exist("TimeFirstOpenGame"))
            {
                SaveLoadHandler.Save("TimeFirstOpenGame", true);
            }    
        }
        StartCoroutine(CoroutineCreateObjects());
    }

    IEnumerator CoroutineCreateObjects()
    {
        yield return null;
        var totalObj = prefabs.Length;
        for (int i = 0; i < totalObj; i++)
        {
            Instantiate(prefabs[i], Vector3.zero, Quaternion.identity);
            yield return null;
        }
        StartCoroutine(_SwitchToScene(nameScene));
    }

    System.Collections.IEnumerator _SwitchToScene(string sceneName)
    {
        var startFrame = Time.frameCount;
        var asyncLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        yield return asyncLoad;
    }
}
