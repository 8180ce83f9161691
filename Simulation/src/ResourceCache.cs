using System;
using System.IO;

/// <summary>
/// Holds one shared execution context and a per-thread handle to the embedded resource stream.
/// </summary>
internal sealed class ResourceCache
{
    private static ExecutionContext context;

    [System.ThreadStaticAttribute]
    private static Stream resourceStream;

    /// <summary>
    /// Synchronized so concurrent first calls create only one shared context.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static IlInterpreter CreateHandle()
    {
        if (context != null)
        {
            return new IlInterpreter(context);
        }
        context = new ExecutionContext();
        return new IlInterpreter(context);
    }

    /// <summary>
    /// The field is thread-static, so each thread opens and caches its own stream; returns null if
    /// the resource is absent.
    /// </summary>
    public static Stream GetEmbeddedStream()
    {
        if (resourceStream != null)
        {
            return resourceStream;
        }
        resourceStream = typeof(ResourceCache).Assembly.GetManifestResourceStream("79d27976e453487cb6d007e9330eab5e");
        return resourceStream;
    }
}
