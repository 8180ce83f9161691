using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The paint fill's progress bar: one step per layer the fill spreads, stepping back while the fill
/// is undone. It hands itself to the paint fill at its start and starts hidden.
/// </summary>
public sealed class PaintFillProgressView : MonoBehaviour
{
    public UIProgressBar progressBar;

    [Inject]
    internal PaintFillController PaintFill { private get; set; }

    void Start()
    {
        PaintFill.progressView = this;
        ClearProgressBar();
    }

    public void ShowProgressBar(int steps)
    {
        _steps = Mathf.Max(1, steps);
        _step = 0;
        progressBar.value = 0f;
        gameObject.SetActive(true);
    }

    public void StepForward()
    {
        _step = Mathf.Min(_steps, _step + 1);
        progressBar.value = (float)_step / _steps;
    }

    public void StepBackward()
    {
        _step = Mathf.Max(0, _step - 1);
        progressBar.value = (float)_step / _steps;
    }

    public void ClearProgressBar()
    {
        _step = 0;
        gameObject.SetActive(false);
    }

    int _steps = 1;
    int _step;
}
