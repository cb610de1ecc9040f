/*
 * Builds a chain of pooled SnakeBody segments on enable, each following the one before it. It
 * drives their movement every frame and returns them to the pool on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using SkyGameKit;
using ItchyOwl.ObjectPooling;

public class SnakeParent : MonoBehaviour
{
    public GameObject bodyPrefab;
    public List<SnakeBody> snakeBody;
    public int countBody = 8;

    private void OnEnable()
    {
        // Segment 0 follows this object; every later segment follows the one spawned just before
        // it.
        for (int index = 0; index < countBody; index++)
        {
            GameObject clone = GameObjectPooler.Spawn(bodyPrefab);
            SnakeBody body = clone.GetComponent<SnakeBody>();
            snakeBody.Add(body);
            if (index == 0)
            {
                body.m_targetTransform = this.gameObject;
            }
            else if (index >= 1)
            {
                body.m_targetTransform = snakeBody[index - 1].gameObject;
            }
        }
    }

    private void OnDisable()
    {
        // The loop runs to countBody rather than to the list's count, so countBody must not change
        // while the object is enabled.
        for (int index = 0; index < countBody; index++)
        {
            snakeBody[index].m_targetTransform = null;
            GameObjectPooler.Recycle(snakeBody[index].gameObject);
        }
        snakeBody.Clear();
    }

    private void Update()
    {
        // List order matters: each segment moves after the one it follows has already moved this
        // frame.
        foreach (var body in snakeBody)
        {
            body.UpdateMoving();
        }
    }
}
