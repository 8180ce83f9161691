/*
 * Sends its GameObject back to the assigned pool whenever the object is disabled, using the stored
 * id when one was given. SetPool must be called before the first disable, because _pool is
 * dereferenced there.
 */
using UnityEngine;

public class AutoRecycleBehaviour : MonoBehaviour
{
    private GameObjectPool _pool;
    /// <summary>
    /// -1 means no id, so the id-less Recycle overload is used.
    /// </summary>
    private int _id = -1;

    public void SetPool(GameObjectPool pool)
    {
        SetPool(pool, -1);
    }

    public void SetPool(GameObjectPool pool, int id)
    {
        _pool = pool;
        _id = id;
    }

    private void OnDisable()
    {
        if (_id != -1)
        {
            _pool.Recycle(gameObject, _id);
        }
        else
        {
            _pool.Recycle(gameObject);
        }
    }
}
