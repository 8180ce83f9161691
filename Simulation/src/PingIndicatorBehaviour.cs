/*
 * Destroys its GameObject after life seconds of accumulated frame time.
 */
using UnityEngine;

public class PingIndicatorBehaviour : MonoBehaviour 
{
    public float life;

    private float _timer;

    void Update () 
    {
        _timer += Time.deltaTime;

        if (_timer >= life)
            Destroy(gameObject);
    }
}
