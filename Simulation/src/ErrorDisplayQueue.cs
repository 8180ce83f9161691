/*
 * Loads a history of saved records once dependencies are injected, then shows those records one at
 * a time as errors through the injected presenter. Callers poll TryShowNextError. The isLoading
 * and isShowing flags make it report busy until the load finishes and until the presenter calls
 * back that the current error was closed.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ErrorDisplayQueue : IDependencyAware
{
    private bool isLoading;
    private bool isShowing;
    private List<SaveRecord> pendingErrors;
    private IServiceRequestFactory _requestFactory;
    private InfoScreenPresenter _errorDisplay;

    void IDependencyAware.OnDependenciesInjected()
    {
        this.pendingErrors = null;
        this.isLoading = true;
        IRequestOwner request = this.RequestFactory.Create<IRequestOwner>();
        // The failure callback only clears isLoading and leaves pendingErrors null, so
        // TryShowNextError then returns false.
        request.SetAnswer(new ServiceAnswer<HistoryData>(new Action<HistoryData>(this.onHistoryLoaded), new Action<ServiceBehaviour>(behaviour =>
        {
            this.isLoading = false;
        })));
        request.Execute();
    }

    [Inject]
    public IServiceRequestFactory RequestFactory
    {
        private get
        {
            return this._requestFactory;
        }
        set
        {
            this._requestFactory = value;
        }
    }

    [Inject]
    public InfoScreenPresenter ErrorDisplay
    {
        private get
        {
            return this._errorDisplay;
        }
        set
        {
            this._errorDisplay = value;
        }
    }

    /// <summary>
    /// True means an error is showing, loading is still underway, or one was just shown. False
    /// comes only when nothing is pending.
    /// </summary>
    public bool TryShowNextError()
    {
        if (this.isShowing || this.isLoading)
        {
            return true;
        }
        if (this.pendingErrors == null || this.pendingErrors.Count == 0)
        {
            return false;
        }
        this.showNextError();
        return true;
    }

    private void onHistoryLoaded(HistoryData history)
    {
        this.isLoading = false;
        this.pendingErrors = new List<SaveRecord>();
        // Records are stored reversed so showNextError can remove from the end: records [A, B, C]
        // become [C, B, A], and A is shown first.
        for (int i = history.records.Count - 1; i >= 0; i--)
        {
            this.pendingErrors.Add(history.records[i]);
        }
    }

    private void showNextError()
    {
        this.isShowing = true;
        int index = this.pendingErrors.Count - 1;
        SaveRecord record = this.pendingErrors[index];
        this.pendingErrors.RemoveAt(index);
        GenericErrorData data = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700074699)), record.Name, StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), new Action(this.onErrorClosed));
        this.ErrorDisplay.ShowError(data);
    }

    private void onErrorClosed()
    {
        this.isShowing = false;
    }
}
