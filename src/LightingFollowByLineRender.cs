/*
 * Each frame after movement, copies the first two points of a LineRenderer onto the start and end
 * transforms of a lightning bolt. The bolt is on while the line's object is active in the
 * hierarchy and off otherwise.
 */
using DigitalRuby.ThunderAndLightning;
using UnityEngine;

public class LightingFollowByLineRender : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public LightningBoltPrefabScriptBase lightningBolt;
    public LineRenderer lineRenderRoot;

    void LateUpdate()
    {
        if (lineRenderRoot.gameObject.activeInHierarchy)
        {
            if (!lightningBolt.enabled)
            {
                lightningBolt.enabled = true;
            }
            startPoint.localPosition = lineRenderRoot.GetPosition(0);
            endPoint.localPosition = lineRenderRoot.GetPosition(1);
        }
        else
        {
            if (lightningBolt.enabled)
            {
                lightningBolt.enabled = false;
            }
        }
    }
}
