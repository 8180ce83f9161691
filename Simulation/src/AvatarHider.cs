using UnityEngine;

/// <summary>
/// Hides and shows one avatar, and puts its camera back where it stood when the avatar woke.
/// </summary>
public sealed class AvatarHider : MonoBehaviour
{
    public GameObject avatar;

    public Transform avatarCamera;

    Vector3 _defaultCameraPosition;

    Quaternion _defaultCameraRotation;

    void Awake()
    {
        _defaultCameraPosition = avatarCamera.localPosition;
        _defaultCameraRotation = avatarCamera.localRotation;
    }

    public void HideAvatar()
    {
        avatar.SetActive(false);
    }

    public void ShowAvatar()
    {
        avatar.SetActive(true);
    }

    public void ResetCameraPositionAndRotationToDefault()
    {
        avatarCamera.localPosition = _defaultCameraPosition;
        avatarCamera.localRotation = _defaultCameraRotation;
    }
}
