/// <summary>
/// Calls the callback each time accumulated delta time reaches the interval, then restarts from
/// zero and drops any overshoot; an interval of zero or less never fires.
/// </summary>
internal sealed class IntervalTimer {
    private System.Action callback;
    private float elapsed;
    private float interval;
    public IntervalTimer(System.Action callback, float interval) {
        this.callback = callback;
        this.interval = interval;
        elapsed = 0f;
    }
    public void Update(float deltaTime) {
        if (elapsed < interval) {
            elapsed += deltaTime;
            if (elapsed >= interval) {
                callback.Invoke();
                elapsed = 0f;
            }
        }
    }
}
