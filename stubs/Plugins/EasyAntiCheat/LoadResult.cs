// Stand-in for the EasyAntiCheat client SDK: how loading the runtime ended.
namespace EasyAntiCheat.Client
{
    public enum LoadResult
    {
        Success,
        Failed
    }
}
