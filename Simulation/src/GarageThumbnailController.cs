/*
 * Renders, uploads and fetches garage slot thumbnails. When a slot changes, a new texture is
 * rendered on the task runner and handed at once to the ready callback. It is then uploaded under
 * a per-user key. A slot index request follows, and its reply feeds a slot update request.
 * RequestThumbnail downloads the stored thumbnail by the same key, but only for a slot that is not
 * newer. Both the creator and the ready callback must be set before either path runs.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Mothership;
using UnityEngine;
using Mothership.Garage.Thumbnail;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class GarageThumbnailController : IDependencyAware, IWaitForFrameworkDestruction
{
	/// <summary>
	/// The listener lives as long as the framework: added after injection and removed on framework
	/// destruction.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		ThumbnailEvents.AddSlotChangedListener(OnThumbnailChanged);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		ThumbnailEvents.RemoveSlotChangedListener(OnThumbnailChanged);
	}

	#region Inject stuff

	[Inject]
	internal ThumbnailService ThumbnailService { private get; set; }

	[Inject]
	internal GarageSlotManager ThumbnailEvents { private get; set; }

	[Inject]
	internal IServiceRequestFactory ServiceRequests { private get; set; }

	[Inject]
	internal GarageView GarageView { private get; set; }

	#endregion

	public void SetThumbnailCreator(ThumbnailCreator processor)
    {
        this._thumbnailProcessing = processor;
    }

    public void SetThumbnailReadyCallback(Action<UniqueSlotIdentifier, Texture2D> listener)
    {
        this._onTextureCreated = listener;
    }

    public void RequestThumbnail(UniqueSlotIdentifier uniqueSlotIdentifier)
    {
        this.ThumbnailEvents.CheckSlotIsNewer(uniqueSlotIdentifier, new Action<UniqueSlotIdentifier, bool>(this.StartBuild));
    }

    /// <summary>
    /// For a newer slot nothing is fetched and the ready callback is not called.
    /// </summary>
    private void StartBuild(UniqueSlotIdentifier slotIdentifier, bool isNewer)
    {
        if (!isNewer)
        {
            string thumbnailPath = ComputeThumbnailKey(slotIdentifier.ToString());
            this.ThumbnailService.RequestGarageThumbnail(thumbnailPath, delegate (Texture2D textture)
            {
                this.CheckForMatchingThumbnail(slotIdentifier, textture);
            }, ThumbnailType.Garage);
        }
    }

    private void CheckForMatchingThumbnail(UniqueSlotIdentifier slotIdentifier, Texture2D thumbnailTexture)
    {
        this._onTextureCreated(slotIdentifier, thumbnailTexture);
    }

    /// <summary>
    /// The texture is allocated before rendering starts, and the completion delegate captures it
    /// for the upload.
    /// </summary>
    private void OnThumbnailChanged(UniqueSlotIdentifier slotIdentifier, uint cubes, uint gold)
    {
        Texture2D tex = this._thumbnailProcessing.AllocateNewThumbnail();
        TaskRunner.Instance.Run(this._thumbnailProcessing.RenderGarageThumbnail(true, delegate
        {
            this.UploadToSDC(slotIdentifier, cubes, gold, tex);
        }), true);
    }

    private void UploadToSDC(UniqueSlotIdentifier slotIdentifier, uint cubes, uint gold, Texture2D rawTexture)
    {
        string text = ComputeThumbnailKey(slotIdentifier.ToString());
        ImageSaveData imageSaveData = new ImageSaveData
        {
            thumbnailType = ThumbnailType.Garage,
            key = text,
            texture = rawTexture
        };
        // The ready callback gets the texture before any upload request runs, so it is called
        // whatever the upload outcome.
        this._onTextureCreated(slotIdentifier, imageSaveData.texture);
        IDataRequest thumbnailUploader = this.ServiceRequests.Create<IDataRequest, ImageSaveData>(imageSaveData);
        thumbnailUploader.Execute();
        SlotEntry arg = new SlotEntry();
        arg.slotId = slotIdentifier;
        // Gold is sent as the sequence. The slot update gets the index from the reply, not gold,
        // together with cubes.
        arg.sequence = gold;
        SlotIndexRequest slotIndexRequest = this.ServiceRequests.Create<SlotIndexRequest, SlotEntry>(arg);
        slotIndexRequest.SetAnswer(new ServiceAnswer<uint>(delegate (uint response)
        {
            SlotUpdate arg2 = new SlotUpdate(slotIdentifier, cubes, response);
            SlotUpdateRequest slotUpdateRequest = this.ServiceRequests.Create<SlotUpdateRequest, SlotUpdate>(arg2);
            slotUpdateRequest.SetAnswer(new ServiceAnswer(delegate (ServiceBehaviour b)
                {
                    Debug.LogWarning("Garage slot update request failed for slot " + slotIdentifier);
                }));
            slotUpdateRequest.Execute();
        }, delegate (ServiceBehaviour b)
        {
            Debug.LogWarning("Garage slot index request failed for slot " + slotIdentifier);
        }));
        slotIndexRequest.Execute();
    }

    /// <summary>
    /// The prefix is followed by the first four bytes of the SHA-1 hash of the current user name,
    /// written as unpadded decimals, so bytes 7 and 200 give "7200". The slot name comes after an
    /// underscore. The shared builder is emptied at the start of each call.
    /// </summary>
    public static string ComputeThumbnailKey(string uniqueName)
    {
        int num = 0;
        HashAlgorithm sha = new SHA1CryptoServiceProvider();
        string uniqueIdentifier = ServiceLocator.GetInstance().GetUserName();
        byte[] bytes = Encoding.UTF8.GetBytes(uniqueIdentifier);
        byte[] array = sha.ComputeHash(bytes);
        _testUploadStringSB.Length = 0;
        _testUploadStringSB.Append(ResourceStrings.Lookup(-700070865));
        while (num < 4)
        {
            _testUploadStringSB.Append(array[num]);
            num++;
        }
        return _testUploadStringSB.Append('_').Append(uniqueName).Append(ResourceStrings.Lookup(-700070895)).ToString();
    }

    private static StringBuilder _testUploadStringSB = new StringBuilder();

    private ThumbnailCreator _thumbnailProcessing;

    private Action<UniqueSlotIdentifier, Texture2D> _onTextureCreated;
}
