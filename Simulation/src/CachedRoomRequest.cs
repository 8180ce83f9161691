/// <summary>
/// Fetches the pair of byte arrays for a uint id, serving it from the shared CachedGameData
/// dictionaries when they hold it. Inject sets the id and clears the refresh flag; Execute2 sets
/// the flag so the next Execute asks the server anyway. A server reply fills both caches and defers
/// completion through a CompletionContext kept as successAction, while a cache hit completes inside
/// Execute. Both paths end by calling succeed and raising completed with true.
/// </summary>
internal sealed class CachedRoomRequest : MessageServiceRequest, Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IAnswerOnComplete<SerializedDataPair>, IUintServiceRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask {
    private uint requestedId;
    private bool forceRefresh;
    private event System.Action<bool> completed;
    public CachedRoomRequest() : base(ResourceStrings.Lookup(-700082153), ResourceStrings.Lookup(-700081655)) {
    }
    public bool isDone { get; private set; }
    public float progress { get; private set; }
    public void Execute2() {
        forceRefresh = true;
    }
    public void Inject(uint id) {
        requestedId = id;
        forceRefresh = false;
    }
    public Svelto.Tasks.IAbstractTask OnComplete(System.Action<bool> action) {
        completed += action;
        return this;
    }
    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<SerializedDataPair> answer) {
        failureAnswer = answer;
        return this;
    }
    protected override PlayerEvriVex.Message BuildRequest() {
        PlayerEvriVex.Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700081557), new object[0]);
        message.Add(requestedId);
        return message;
    }
    public override void Execute() {
        // Goes to the server when forced, when the cache dictionary is null, or when the id is
        // absent; only a present id without the flag is served locally.
        if (forceRefresh || CachedGameData.dataCache == null || !CachedGameData.dataCache.ContainsKey(requestedId)) {
            base.Execute();
        } else {
            AnswerFromCache(failureAnswer as Svelto.ServiceLayer.IServiceAnswer<SerializedDataPair>);
        }
    }
    private void AnswerFromCache(Svelto.ServiceLayer.IServiceAnswer<SerializedDataPair> answer) {
        // With no answer or no succeed callback this path does nothing, so isDone stays false and
        // completed is never raised.
        if (answer != null && answer.succeed != null) {
            SerializedDataPair data = new SerializedDataPair();
            data.primaryBytes = CachedGameData.dataCache[requestedId];
            data.secondaryBytes = CachedGameData.blobCache[requestedId];
            isDone = true;
            progress = 1f;
            answer.succeed.Invoke(data);
            if (completed != null) {
                completed.Invoke(true);
            }
        }
    }
    protected override void ProcessResponse(PlayerEvriVex.Message response) {
        byte[] primary, secondary;
        CompletionContext context = new CompletionContext();
        context.owner = this;
        context.result = new SerializedDataPair();
        primary = response.GetByteArray(0u);
        context.result.primaryBytes = primary;
        secondary = response.GetByteArray(1u);
        context.result.secondaryBytes = secondary;
        // Only a new id is stored, so a forced refresh hands fresh bytes to the caller but keeps
        // the older pair in both caches.
        if (!CachedGameData.dataCache.ContainsKey(requestedId)) {
            CachedGameData.dataCache.Add(requestedId, primary);
            CachedGameData.blobCache.Add(requestedId, secondary);
        }
        // Completion is not run here; the parsed pair is captured in the context and its Complete
        // is stored as successAction.
        successAction = new System.Action(context.Complete);
    }
    private sealed class CompletionContext {
        internal SerializedDataPair result;
        internal CachedRoomRequest owner;
        public CompletionContext() {
        }
        internal void Complete() {
            Svelto.ServiceLayer.IServiceAnswer<SerializedDataPair> answer = owner.failureAnswer as Svelto.ServiceLayer.IServiceAnswer<SerializedDataPair>;
            // Unlike the cache path, isDone, progress and completed are updated even when the
            // answer or its succeed callback is missing.
            owner.isDone = true;
            owner.progress = 1f;
            if (answer != null && answer.succeed != null) {
                answer.succeed.Invoke(result);
            }
            if (owner.completed != null) {
                owner.completed.Invoke(true);
            }
        }
    }
}
