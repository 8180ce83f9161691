/// <summary>
/// Pairs an upload response state with a byte count, both set at construction.
/// </summary>
internal sealed class UploadResult
{
    public UploadResponseState ResponseState;
    public long ByteCount;

    public UploadResult(UploadResponseState responseState, long byteCount)
    {
        ResponseState = responseState;
        ByteCount = byteCount;
    }
}
