/*
 * The battle camera's teleport flight: once enabled it flies from where it is to the position it is
 * given, in the time it is given (the teleport module's camera time), and then ends, which the
 * teleport waits for. It also holds whether it is shown and locked to the robot. Its node holder
 * hands it to the teleport controller.
 */
using Svelto.ES;
using UnityEngine;

internal sealed class TeleportCameraMonoBehaviour : MonoBehaviour, TeleportCamera
{
    bool _enabled;
    bool _visible;
    bool _locked;
    float _time;
    float _elapsed;
    Vector3 _start;
    Vector3 _target;

    public bool IsEnabled() { return _enabled; }
    public bool IsVisible() { return _visible; }
    public void SetVisible(bool visible) { _visible = visible; }
    public bool IsLocked() { return _locked; }
    public void SetLocked(bool locked) { _locked = locked; }
    public float GetSpeed() { return _time; }
    public void SetSpeed(float time) { _time = time; }
    public Vector3 GetPosition() { return transform.position; }

    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
        _elapsed = 0f;
    }

    public void SetPosition(Vector3 position)
    {
        _start = transform.position;
        _target = position;
        _elapsed = 0f;
    }

    void Update()
    {
        if (!_enabled)
            return;

        _elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(_start, _target, _time > 0f ? _elapsed / _time : 1f);
        if (_elapsed >= _time)
            _enabled = false;
    }
}

[RequireComponent(typeof(TeleportCameraMonoBehaviour))]
internal sealed class TeleportCameraNodeHolder : UnityNodeHolder<DataNode> { }
