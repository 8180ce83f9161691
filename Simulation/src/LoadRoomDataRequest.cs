/// <summary>
/// Holds three small pieces of a request/command layer. ScanSettings is a plain settings holder
/// with a range of 20 and an empty candidate list. SendMessageCommand receives a BurstFireRequest
/// through Inject and plays it on the injected EffectService. LoadRoomDataRequest fetches item
/// groups once, keeps them in CachedGameData.roomSettings and answers every later Execute from that
/// cache without contacting the server.
/// </summary>
internal sealed class ScanSettings
{
    public int Range = 20;
    public System.Collections.Generic.List<MovementSettings> Candidates = new System.Collections.Generic.List<MovementSettings>();
    public ScanSettings()
    {
    }
}

internal sealed class SendMessageCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private BurstFireRequest request;
    private EffectService messenger;
    public SendMessageCommand()
    {
    }

    [Svelto.IoC.Inject]
    public EffectService Messenger
    {
        private get
        {
            return messenger;
        }

        set
        {
            messenger = value;
        }
    }

    public Svelto.Command.ICommand Inject(object dependency)
    {
        // The `as` cast stores null for any other dependency type, so Execute needs a
        // BurstFireRequest to have been injected first.
        request = dependency as BurstFireRequest;
        return this;
    }

    public void Execute()
    {
        Messenger.Play(request.origin, request.target);
    }
}

internal sealed class LoadRoomDataRequest : MessageServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<ItemGroupTable>, IRequestWithAnswer, Svelto.ServiceLayer.IServiceRequest
{
    public LoadRoomDataRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700081359))
    {
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable> answer)
    {
        failureAnswer = answer;
        return this;
    }

    public override void Execute()
    {
        // A null cache means no response has been processed yet, so the base request runs;
        // otherwise the answer is given at once from the cached table.
        if (CachedGameData.roomSettings == null)
        {
            base.Execute();
        }

        else
        {
            Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable> answer = failureAnswer as Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(new ItemGroupTable(CachedGameData.roomSettings));
            }
        }
    }

    protected override PlayerEvriVex.Message BuildRequest()
    {
        return PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700081382));
    }

    protected override void ProcessResponse(PlayerEvriVex.Message message)
    {
        CachedGameData.roomSettings = new ItemGroupTable();
        uint index = 0;
        int groupCount = message.GetInt(index++);
        CachedGameData.roomSettings.groups = new System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<uint>>(groupCount);
        for (int i = 0; i < groupCount; i++)
        {
            int itemCount = message.GetInt(index++);
            System.Collections.Generic.List<uint> items = new System.Collections.Generic.List<uint>(itemCount);
            for (int j = 0; j < itemCount; j++)
            {
                uint item = message.GetUInt(index++);
                items.Add(item);
            }

            // Values are read strictly in order and groups are keyed from 1: the message [2, 1, 5,
            // 2, 7, 9, 0.5] yields groups {1:[5], 2:[7,9]} and minimumScore 0.5.
            CachedGameData.roomSettings.groups.Add((uint)(i + 1), items);
        }

        CachedGameData.roomSettings.minimumScore = message.GetFloat(index++);
        // Success is reported through successAction instead of being called here, after the cache
        // is filled.
        successAction = NotifySuccess;
    }

    private void NotifySuccess()
    {
        Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable> answer = failureAnswer as Svelto.ServiceLayer.IServiceAnswer<ItemGroupTable>;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(new ItemGroupTable(CachedGameData.roomSettings));
        }
    }
}
