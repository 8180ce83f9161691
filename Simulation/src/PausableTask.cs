using System;
using System.Collections;
using Svelto.Tasks;

/// <summary>
/// Runs an enumerator, wrapped in a SingleTask and optionally decorated, on a runner.
/// The task can be paused and its enumerator can be replaced while it runs.
/// </summary>
internal sealed class PausableTask : IEnumerator, IPausableTask
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="PausableTask"/> class.
    /// </summary>
    /// <param name="decorate">The function to decorate the enumerator.</param>
    /// <param name="iterator">The runner that will handle the enumerator.</param>
    internal PausableTask(Func<IEnumerator, PausableTask, IEnumerator> decorate, IRunner iterator)
    {
        _decorate = decorate;
        _iterator = iterator;
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="PausableTask"/> class.
    /// </summary>
    /// <param name="iterator">The runner that will handle the enumerator.</param>
    internal PausableTask(IRunner iterator)
    {
        _iterator = iterator;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the current element in the iteration.
    /// </summary>
    /// <value>
    /// The current element in the iteration.
    /// </value>
    public object Current
    {
        get { return _current?.Current; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Advances the enumerator to the next element of the enumeration.
    /// </summary>
    /// <returns>
    /// True if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the enumeration.
    /// </returns>
    public bool MoveNext()
    {
        // A detached or stopped task ends this run. If a replacement is pending, it is started
        // here, only after the runner has seen this run finish.
        if (_disposed || _iterator.stopped)
        {
            _completed = true;
            
            if (_switch)
            {
                _switch = false;
                Setup(_dispose, _overrideDecorator);
            }
            
            return false;
        }
        
        // While paused, returning true keeps the task alive on the runner without advancing its
        // enumerator.
        if (_iterator.paused != true && _pause == false)
        {
            // _current must be set by Setup before this runs, or a null reference is thrown.
            _completed = !_current.MoveNext();
            return !_completed;
        }
        
        return true;
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    /// <exception cref="T:System.NotImplementedException">Always thrown.</exception>
    public void Reset()
    {
        throw new NotImplementedException(ResourceStrings.Lookup(-700162088));
    }

    /// <summary>
    /// Pauses the execution of the current task. Will continue again when <see cref="Resume"/> is called.
    /// </summary>
    public void Pause()
    {
        _pause = true;
    }

    /// <summary>
    /// Resumes the execution of the current task, if paused.
    /// </summary>
    public void Resume()
    {
        _pause = false;
    }

    /// <summary>
    /// Replaces the running enumerator with a new enumerator supplied manually.
    /// </summary>
    /// <param name="enumerator">The new enumerator that will be executed after the current
    /// enumerator has completed.</param>
    /// <param name="overrideDecorator">If set to <c>true</c> the enumerator is used as it is,
    /// otherwise it is wrapped in a SingleTask.</param>
    internal void ReplaceTask(IEnumerator enumerator, bool overrideDecorator)
    {
        // Detaching first makes the current run end on its next MoveNext.
        DetachTask();
        Resume();
        
        // While the old run is still in progress, the new enumerator is only queued. MoveNext
        // starts it once the runner reports the old one finished, so the runner never holds this
        // task twice.
        if (_completed != true)
        {
            _dispose = enumerator; //swap the iterator with the new one to execute
            _switch = true;
            _overrideDecorator = overrideDecorator;
            return;
        }
        
        // With nothing in progress, the task can be restarted at once.
        Setup(enumerator, overrideDecorator);
    }

    /// <summary>
    /// Stops this instance and drops the current enumerator.
    /// </summary>
    internal void DetachTask()
    {
        _disposed = true;
        _current = null;
    }

    /// <summary>
    /// Prepares the specified enumerator and starts this task on the runner again.
    /// </summary>
    /// <param name="enumerator">The enumerator to execute.</param>
    /// <param name="overrideDecorator">
    /// If set to <c>true</c> the enumerator is used as it is, otherwise it is wrapped in a SingleTask.
    /// </param>
    void Setup(IEnumerator enumerator, bool overrideDecorator)
    {
        _disposed  = false;
        _completed = false;

        DecorateEnumerator(enumerator, overrideDecorator);

        // The runner is given this PausableTask, not the inner enumerator, so pausing and
        // switching keep working.
        _iterator.StartCoroutine(this);
    }

    /// <summary>
    /// Decorates the enumerator.
    /// </summary>
    /// <param name="enumerator">The enumerator.</param>
    /// <param name="overrideDecorator">if set to <c>true</c> the enumerator is not wrapped in a SingleTask.</param>
    void DecorateEnumerator(IEnumerator enumerator, bool overrideDecorator)
    {
        if (overrideDecorator == false)
        {
            // An existing SingleTask is reused to avoid allocating a new one on each replace.
            if (_current is SingleTask)
                (_current as SingleTask).Reuse(enumerator);
            else
                _current = new SingleTask(enumerator);
        }
        else
            _current = enumerator;
        
        // The decorator wraps whatever was chosen above, including a raw enumerator used as it is.
        if (_decorate != null)
            _current = _decorate(_current, this);
    }

    #endregion

    #region Fields

    bool _disposed;
    bool _pause;
    bool _switch;
    /// <summary>
    /// Starts completed so the first ReplaceTask calls Setup directly instead of queuing.
    /// </summary>
    bool _completed = true;
    bool _overrideDecorator;

    //The runner that is running this decorated task
    readonly IRunner _iterator;

    //The decoration function
    Func<IEnumerator, PausableTask, IEnumerator> _decorate;

    //the current running task
    IEnumerator _current;
    IEnumerator _dispose;
    #endregion
}
