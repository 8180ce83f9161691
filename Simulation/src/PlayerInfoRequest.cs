using PlayerEvriVex;
using Svelto.ServiceLayer;

// Token: 0x0200243C RID: 9276
internal sealed class PlayerInfoRequest : MessageServiceRequest, IServiceRequest<string>, IAnswerOnComplete<ColorEntry>, RedeemCodeRequest, IServiceRequest
{
	public PlayerInfoRequest(string craftData) : base("Server.ClientService", "RequestParts", 0)
	{
		this.craftData = craftData;
	}

	// Token: 0x060112D3 RID: 70355 RVA: 0x0054139A File Offset: 0x0053F79A
	public PlayerInfoRequest() : base("Server.ClientService", "RequestParts", 0)
	{
	}

	// Token: 0x060112D4 RID: 70356 RVA: 0x005413B3 File Offset: 0x0053F7B3
	public void Inject(string craftData)
	{
		this.craftData = craftData;
	}

	// Token: 0x060112D5 RID: 70357 RVA: 0x005413BC File Offset: 0x0053F7BC
	protected override Message BuildRequest()
	{
		// The payload is the craft data string only.
		Message message = Message.Create("RequestParts", new object[0]);
		message.Add(this.craftData);
		return message;
	}

	// Token: 0x060112D6 RID: 70358 RVA: 0x005413F0 File Offset: 0x0053F7F0
	protected override void ProcessResponse(Message msg)
	{
		// Reply layout: float at index 0, string at index 1.
		float arg = msg.GetFloat(0u);
		string scrambleSalt = msg.GetString(1u);
		ColorEntry result = new ColorEntry
		{
			scale = arg,
			label = scrambleSalt
		};
		// Result delivery is deferred to successAction; the answer is stored in failureAnswer by
		// SetAnswer, and is silently skipped if it is not of the ColorEntry type.
		this.successAction = delegate()
		{
			IServiceAnswer<ColorEntry> answer = this.failureAnswer as IServiceAnswer<ColorEntry>;
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(result);
			}
		};
	}

	// Token: 0x060112D7 RID: 70359 RVA: 0x00541473 File Offset: 0x0053F873
	public IServiceRequest SetAnswer(IServiceAnswer<ColorEntry> answer)
	{
		this.failureAnswer = answer;
		return this;
	}

	// Token: 0x040104D4 RID: 66772
	private string craftData;
}
