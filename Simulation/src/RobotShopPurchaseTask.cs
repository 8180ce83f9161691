#pragma warning disable 109
using System;
using System.Linq;
using Mothership;
using PlayerEvriVex;
using Svelto.ServiceLayer;
using Svelto.Tasks;
		 
/// <summary>
/// Sends one shop transaction over Player.IO and reports the result together with the next time a
/// cash purchase is allowed.
/// </summary>
internal sealed class RobotShopPurchaseTask : global::MessageServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<global::PurchaseResponse>, Svelto.ServiceLayer.IServiceRequest<global::RobotShopTransaction2>, global::IPurchaseRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
    private global::RobotShopTransaction2 transaction;
    private global::System.Boolean done;
    private global::System.Single progressValue;

    public void Inject( global::RobotShopTransaction2 transactionRequestData )
    {
        // Stores a new transaction built from the argument, so later changes to the caller's
        // object are not seen here.
        this.transaction = new global::RobotShopTransaction2( transactionRequestData );
    }

    public global::Svelto.Tasks.IAbstractTask OnComplete( global::System.Action<bool> callback )
    {
        this.completed += callback;
        return this;
    }

    private event global::System.Action<global::System.Boolean> completed;

    public global::System.Boolean isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone( global::System.Boolean value )
    {
		this.done = value;
    }

    public global::System.Single progress
    {
        get
        {
            return this.progressValue;
        }
    }

    private void SetProgress( global::System.Single value )
    {
		this.progressValue = value;
    }

    public global::Svelto.ServiceLayer.IServiceRequest SetAnswer( global::Svelto.ServiceLayer.IServiceAnswer<global::PurchaseResponse> answer )
    {
        // The answer goes into failureAnswer, but the success path below reads it back from that
        // same field.
        this.failureAnswer = answer;
        return this;
    }

    protected override global::PlayerEvriVex.Message BuildRequest()
    {
        // Field order is transaction id, type as an int, then build; the server reads them by
        // position.
        Message message = Message.Create(global::ResourceStrings.Lookup(-700082914));
		message.Add(this.transaction.GetTransactionId());
		message.Add((int)this.transaction.GetTransactionType());
		message.Add(GA.SettingsGA.Build);
		return message;
    }

    protected override void ProcessResponse( global::PlayerEvriVex.Message message )
    {
        uint num = 0U;
		PurchaseResponse response = new PurchaseResponse();
		// The reply fields are read by position: the result type at index 0, then the
		// next-purchase time as ticks at index 1.
		RobotShopTransactionType transactionResult = (RobotShopTransactionType)message.GetInt(num++);
		DateTime nextCashPurchaseAvailableTime = new DateTime(message.GetLong(num++));
		response.SetTransactionResult(transactionResult);
		response.SetNextPurchaseTime(nextCashPurchaseAvailableTime);
		// Parsing only stores the success action; done, progress and callbacks run when the base
		// class invokes it.
		this.successAction = delegate()
		{
			IServiceAnswer<PurchaseResponse> answer = this.failureAnswer as IServiceAnswer<PurchaseResponse>;
			this.SetDone( true );
			this.SetProgress( 1f );
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(response);
			}
			if (this.completed != null)
			{
				completed(true);
			}
		};
    }

    public RobotShopPurchaseTask() : base(global::ResourceStrings.Lookup(-700098106), global::ResourceStrings.Lookup(-700082885))
    {
    }
}
