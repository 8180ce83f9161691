using UnityEngine;

/// <summary>
/// The client's flood guard for typed chat: a line may be sent only when at least the minimum
/// interval has passed since the last line that was let through.
/// </summary>
internal static class ChatPermissions
{
    private const float MinimumInterval = 1f;

    private static float lastSendTime = float.MinValue;

    internal static bool IsSendMessageAllowed()
    {
        float now = Time.realtimeSinceStartup;
        if (now - lastSendTime < MinimumInterval)
        {
            return false;
        }

        lastSendTime = now;
        return true;
    }
}
