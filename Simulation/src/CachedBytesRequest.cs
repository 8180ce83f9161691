/*
 * Gives a success callback its own copy of the shared cached byte array. SetAnswer stores the
 * answer and returns the request, so it must run before Execute. ServiceCache holds the static
 * state that every request reads.
 */
using Svelto.DataStructures;
using System.Collections.Generic;
using UnityEngine;
using System;
using Svelto.ServiceLayer;

internal sealed class CachedBytesRequest : IAnswerOnComplete<byte[]>, IRequestExecutor, IServiceRequest
{
    private IServiceAnswer<byte[]> _result;

    public IServiceRequest SetAnswer(IServiceAnswer<byte[]> result)
    {
        _result = result;
        return this;
    }

    public void Execute()
    {
        if (_result.succeed != null)
        {
            // A fresh array is handed out so the callback cannot alter ServiceCache.CachedBytes.
            byte[] bytes = new byte[ServiceCache.CachedBytes.Length];
            Array.Copy(ServiceCache.CachedBytes, bytes, ServiceCache.CachedBytes.Length);
            if (_result.succeed != null)
                _result.succeed(bytes);
        }
    }
}

internal sealed class ServiceCache
{
    public static uint Revision = 1;

    public static Dictionary<string, AssetHandle> EntriesByKey;
    public static byte[] CachedBytes;
    public static byte[] PendingBytes;
    public static string LastKey;
    public static Dictionary<string, string> StringsByKey;
}
