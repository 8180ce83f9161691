using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using ExitGames.Client.Photon;

/// <summary>
/// Tags each outgoing request with a fresh GUID and routes the reply carrying that GUID back to its
/// pending operation.
/// </summary>
internal sealed class RequestDispatcher
{
    public RequestDispatcher(ConnectionProxy connection)
    {
        this.connection = connection;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddAbortCallback(Action action)
    {
        this.Disconnected = (Action) Delegate.Combine(this.Disconnected, action);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveAbortCallback(Action action)
    {
        this.Disconnected = (Action) Delegate.Remove(this.Disconnected, action);
    }

    /// <summary>
    /// AbortAll runs before unregistering, so pending operations fail while the connection still
    /// knows this dispatcher.
    /// </summary>
    public void ReleaseAndUnregister()
    {
        this.AbortAll();
        this.connection.ReleaseDispatcher(this);
    }

    /// <summary>
    /// Disconnect callbacks run first and the list is then cleared, so each registration fires at
    /// most once. After that, every pending operation gets an exception and the table is emptied.
    /// </summary>
    public void AbortAll()
    {
        if (this.Disconnected != null)
        {
            this.Disconnected();
        }
        this.Disconnected = null;
        foreach (PendingOperation item in this.directCallDictionary.Values)
        {
            item.OnOperationError(new Exception(ResourceStrings.Lookup(-700077092)));
        }
        this.directCallDictionary.Clear();
    }

    public void Send(PendingOperation operation, bool sendReliable, byte channelId)
    {
        string key = Guid.NewGuid().ToString();
        OperationRequest request = operation.CreateOperationRequest();
        // Parameter 0 carries the correlation key. HandleResponse reads the same slot, so both
        // sides must keep using it.
        request.Parameters.Add((byte)0, key);
        // The operation is registered before sending, so a reply that arrives very fast still
        // finds its entry.
        this.AddDirectOperationCall(key, operation);
        this.connection.SendRequest(request, new Action<Exception>(operation.OnOperationError), sendReliable, channelId);
    }

    public void HandleResponse(OperationResponse operationResponse)
    {
        // A response without parameter 0 throws here. An unknown key is ignored, and so is a reply
        // that arrives after AbortAll.
        string str = (string) operationResponse.Parameters[0];
        if (this.directCallDictionary.ContainsKey(str))
        {
            this.directCallDictionary[str].OnOperationResponse(operationResponse);
        }
        this.RemoveDirectCall(str);
    }

    private void AddDirectOperationCall(string guid, PendingOperation directCall)
    {
        this.directCallDictionary.Add(guid, directCall);
    }

    private void RemoveDirectCall(string guid)
    {
        if (this.directCallDictionary.ContainsKey(guid))
        {
            this.directCallDictionary.Remove(guid);
        }
    }

    protected ConnectionProxy connection;

    private Action Disconnected;

    private Dictionary<string, PendingOperation> directCallDictionary = new Dictionary<string, PendingOperation>();
}
