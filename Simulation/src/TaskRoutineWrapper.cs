using System;
using System.Collections;
using Svelto.Tasks;

/// <summary>
/// Wraps a PausableTask so that one task object can be restarted with fresh enumerators.
/// </summary>
internal sealed class TaskRoutineWrapper : ITaskRoutine
{
  private PausableTask task;
  private Func<IEnumerator> enumeratorProvider;

  internal TaskRoutineWrapper(PausableTask a)
  {
    this.task = a;
  }

  public ITaskRoutine SetEnumeratorProvider(Func<IEnumerator> a)
  {
    this.enumeratorProvider = a;
    return this;
  }

  /// <summary>
  /// The provider is called on every Start, so each restart gets a new enumerator rather than
  /// reusing an exhausted one.
  /// </summary>
  public ITaskRoutine Start(bool a = true)
  {
    if (this.enumeratorProvider == null)
      throw new Exception("GameCoroutines - Empty Task");
    this.task.ReplaceTask(this.enumeratorProvider(), a);
    return this;
  }

  public ITaskRoutine Start(IEnumerator a, bool b = true)
  {
    this.task.ReplaceTask(a, b);
    return this;
  }

  /// <summary>
  /// Stop detaches the running enumerator, but the wrapper can still be started again.
  /// </summary>
  public void Stop()
  {
    this.task.DetachTask();
  }

  public void Pause()
  {
    this.task.Pause();
  }

  public void Resume()
  {
    this.task.Resume();
  }
}
