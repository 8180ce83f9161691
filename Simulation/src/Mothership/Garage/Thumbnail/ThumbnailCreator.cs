using System;
using System.Collections;
using Svelto.IoC;
using UnityEngine;

namespace Mothership.Garage.Thumbnail
{
    /// <summary>
    /// Takes the garage robot's thumbnail with its own camera: a new texture per thumbnail, the
    /// camera placed where the game camera is or framing the robot from the front, and the picture
    /// taken at the end of the frame. It hands itself to the garage thumbnails and the robot upload
    /// at its start.
    /// </summary>
    public sealed class ThumbnailCreator : MonoBehaviour
    {
        public enum Positioning
        {
            CopyGameCameraTransformation,
            FrameRobot
        }

        public Camera thumbnailCamera;
        public int width = 256;
        public int height = 256;
        public Vector3 frontOffset = new Vector3(0f, 2f, -6f);

        [Inject]
        internal GarageThumbnailController GarageThumbnails { private get; set; }

        [Inject]
        internal RobotUploadPresenter RobotUpload { private get; set; }

        void Start()
        {
            GarageThumbnails.SetThumbnailCreator(this);
            RobotUpload.BindThumbnailCreator(this);
        }

        public Texture2D AllocateNewThumbnail()
        {
            _thumbnail = new Texture2D(width, height, TextureFormat.RGB24, false);
            return _thumbnail;
        }

        public void RenderThumbnail(Positioning positioning, bool finalRender)
        {
            Transform cameraTransform = thumbnailCamera.transform;
            if (positioning == Positioning.CopyGameCameraTransformation)
            {
                cameraTransform.position = Camera.main.transform.position;
                cameraTransform.rotation = Camera.main.transform.rotation;
            }
            else
            {
                cameraTransform.position = transform.position + frontOffset;
                cameraTransform.LookAt(transform.position);
            }

            thumbnailCamera.enabled = finalRender;
        }

        public IEnumerator RenderGarageThumbnail(bool finalRender, Action onRendered)
        {
            RenderThumbnail(Positioning.FrameRobot, finalRender);
            yield return new WaitForEndOfFrame();
            thumbnailCamera.enabled = false;
            onRendered();
        }

        Texture2D _thumbnail;
    }
}
