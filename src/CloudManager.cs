/*
 * Singleton holding the cloud list and the global move switch. At start it places every cloud at
 * its top, and while moving it counts waitTimeMove down until the value drops below zero.
 */
using System.Collections.Generic;
using SkyGameKit;
using Sirenix.OdinInspector;
using UnityEngine;

public class CloudManager : SkyGameKit.SgkSingleton<CloudManager>
{
    public bool isMoveCloud = false;
    public List<Cloud> cloudList;

    public float waitTimeMove = 1;

    private void Start()
    {
        foreach (var cloud in cloudList)
        {
            cloud.transform.position = new Vector3(cloud.transform.position.x, cloud.top, cloud.transform.position.z);
        }
    }

    void Update()
    {
        if (isMoveCloud && cloudList.Count > 0)
        {
            // The check comes before the subtraction, so the value ends just below zero and then
            // stays there.
            if (waitTimeMove >= 0) waitTimeMove -= Time.deltaTime;
        }
    }
}
