using System.IO;

using Svelto.ServiceLayer;

// Token: 0x02002481 RID: 9345
internal sealed class SaveFileRequest : IServiceRequest<byte[]>, IAnswerOnComplete<byte[]>, HintFlagsRequest, IServiceRequest
{
	// Token: 0x06011458 RID: 70744 RVA: 0x0023D2F3 File Offset: 0x0023B6F3
	public SaveFileRequest()
	{
		this.mAccountData = null;
	}

	// Token: 0x06011459 RID: 70745 RVA: 0x0023D302 File Offset: 0x0023B702
	public void Inject(byte[] accountData)
	{
		this.mAccountData = accountData;
	}

	// Token: 0x0601145A RID: 70746 RVA: 0x0054A974 File Offset: 0x00548D74
	public IServiceRequest SetAnswer(IServiceAnswer<byte[]> answer)
	{
		this.mOnAccountDataSaved = answer;
		return this;
	}

	// Token: 0x0601145B RID: 70747 RVA: 0x0054A990 File Offset: 0x00548D90
	public void Execute()
	{
		using (FileStream fileStream = new FileStream(ResourceStrings.Lookup(-700075693), FileMode.Create, FileAccess.Write))
		{
			// FileMode.Create truncates any previous file, so the file holds exactly this data; a
			// null mAccountData throws here.
			fileStream.Write(this.mAccountData, 0, this.mAccountData.Length);
		}
		// The cache is updated only after the write succeeded; an exception above skips both the
		// cache and the callback.
		FileCache.Data = this.mAccountData;
		// The answer and its success handler are optional.
		if (this.mOnAccountDataSaved != null && this.mOnAccountDataSaved.succeed != null)
		{
			this.mOnAccountDataSaved.succeed(this.mAccountData);
		}
	}

	// Token: 0x0400A317 RID: 41751
	private byte[] mAccountData;

	private IServiceAnswer<byte[]> mOnAccountDataSaved;
}
