using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches the colour palette with operation code 31. The first reply is kept in
/// CachedGameData.colorPalette, and later runs answer from it without a network call.
/// </summary>
internal sealed class ColorPaletteRequest : ServerRequest, IAnswerOnComplete<ColorPaletteData>, ColorPaletteRequest2, IServiceRequest, IAbstractTask, ITask
{
    private event Action<bool> onComplete;
    private bool done;
    private float progressValue;

    public ColorPaletteRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700085452), 3)
    {
    }

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    public float progress
    {
        get
        {
            return this.progressValue;
        }
    }

    private void SetProgress(float value)
    {
        this.progressValue = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ColorPaletteData> answer)
    {
        this.serviceAnswer = answer;
        return this;
    }

    public IAbstractTask OnComplete(Action<bool> callback)
    {
        this.onComplete += callback;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 31;
    }

    public override void Execute()
    {
        if (CachedGameData.colorPalette != null)
        {
            // The cache path has to set the same done and progress state as HandleResponse, so
            // task runners see it as complete.
            IServiceAnswer<ColorPaletteData> answer = this.serviceAnswer as IServiceAnswer<ColorPaletteData>;
            this.SetDone(true);
            this.SetProgress(1f);
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(new ColorPaletteData(CachedGameData.colorPalette));
            }
            if (this.onComplete != null)
            {
                this.onComplete(true);
            }
            return;
        }
        base.Execute();
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.Parameters = new Dictionary<byte, object>();
        operationRequest.OperationCode = this.GetOperationCode();
        return operationRequest;
    }

    protected override void HandleResponse(OperationResponse response)
    {
        IServiceAnswer<ColorPaletteData> answer = this.serviceAnswer as IServiceAnswer<ColorPaletteData>;
        // Parameter 34 must hold a byte array. Any other type makes the cast throw.
        object buffer_data = response.Parameters[34];
        ColorPaletteData colorPaletteData = new ColorPaletteData((byte[])buffer_data);
        this.SetDone(true);
        this.SetProgress(1f);
        CachedGameData.colorPalette = colorPaletteData;
        if (answer != null && answer.succeed != null)
        {
            // Each caller receives a new ColorPaletteData built from the cached one, not the
            // cached object itself.
            answer.succeed(new ColorPaletteData(CachedGameData.colorPalette));
        }
        if (this.onComplete != null)
        {
            this.onComplete(true);
        }
    }
}
