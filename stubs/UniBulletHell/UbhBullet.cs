// Stand-in for Uni Bullet Hell's UbhBullet, with the game's SetActive and ResetPauseAndResumeTime: a fired bullet flies each frame along its angle at its speed, and each frame hands the game's bullet script UpdateBullet(deltaTime), as the game's copy of the library does.
using UnityEngine;

public class UbhBullet : MonoBehaviour
{
    float m_speed;
    float m_pauseTime;
    bool m_shooting;

    /// <summary>Faces the bullet along angle (0 up, counter-clockwise) and sets it flying.</summary>
    internal void Shot(float speed, float angle)
    {
        m_speed = speed;
        m_pauseTime = 0f;
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
        m_shooting = true;
    }

    /// <summary>The game's addition: false puts the bullet back in the pool (deactivated, free for the next shot).</summary>
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    /// <summary>The game's addition: the bullet holds still for pauseTime seconds, then flies on.</summary>
    public void ResetPauseAndResumeTime(float pauseTime)
    {
        m_pauseTime = pauseTime;
    }

    void Update()
    {
        if (!m_shooting) return;
        float deltaTime = Time.deltaTime;
        if (m_pauseTime > 0f) m_pauseTime -= deltaTime;
        else transform.position += transform.up * m_speed * deltaTime;
        SendMessage("UpdateBullet", deltaTime, SendMessageOptions.DontRequireReceiver);
    }

    void OnDisable()
    {
        m_shooting = false;
    }
}
