/*
 * Persistent singleton that sets global runtime options on Awake: it turns off the Unity logger,
 * so Debug.Log output elsewhere is suppressed, sets frame settings and deserializes the serialized
 * set.
 */
using UnityEngine;

public class GameInit : PersistentSingleton<GameInit>
{
    private const string serializableSet_path = "Assets/MellaTor/DataResource/Resources/SerializableSet.asset";
    
    [SerializeField]
    private SerializableSet set;

    protected override void Awake()
    {
        base.Awake();
        Debug.unityLogger.logEnabled = false;
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 1;

        Deserializer.Deserialize(set);
    }
}
