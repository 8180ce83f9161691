using Mothership.Garage.Thumbnail;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using UnityEngine;

internal sealed class ThumbnailService
{
	private FrameTicker _thumbnailRepository;
	private IServiceRequestFactory _requestFactory;

	[Inject]
	internal FrameTicker ThumbnailRepositoryProperty
	{
		private get { return _thumbnailRepository; }
		set { _thumbnailRepository = value; }
	}

	[Inject]
	internal IServiceRequestFactory RequestFactoryProperty
	{
		private get { return _requestFactory; }
		set { _requestFactory = value; }
	}

	public void RequestGarageThumbnail(string thumbnailKey, Action<Texture2D> onLoaded, ThumbnailType thumbnailType)
	{
		ThumbnailDescriptor descriptor = new ThumbnailDescriptor();
		descriptor.Path = thumbnailKey;
		descriptor.Kind = thumbnailType;
		GarageThumbnailRequest request = RequestFactoryProperty.Create<GarageThumbnailRequest, ThumbnailDescriptor>(descriptor);
		request.SetAnswer(new ServiceAnswer<Texture2D>(onLoaded, new Action<ServiceBehaviour>(behaviour => FallBackToShopThumbnail(thumbnailKey, onLoaded, behaviour))));
		request.Execute();
	}

	public void RequestShopThumbnail(string thumbnailKey, Action<Texture2D> onLoaded)
	{
		ShopThumbnailLoadRequest request = RequestFactoryProperty.Create<ShopThumbnailLoadRequest, string>(thumbnailKey);
		request.SetAnswer(new ServiceAnswer<Texture2D>(new Action<Texture2D>(texture => SaveAndDeliverThumbnail(thumbnailKey, onLoaded, texture, ThumbnailType.Shop))));
		request.Execute();
	}

	private void FallBackToShopThumbnail(string thumbnailKey, Action<Texture2D> onLoaded, ServiceBehaviour behaviour)
	{
		RequestShopThumbnail(thumbnailKey, onLoaded);
	}

	private void SaveAndDeliverThumbnail(string thumbnailKey, Action<Texture2D> onLoaded, Texture2D texture, ThumbnailType thumbnailType)
	{
		ImageSaveData saveData = new ImageSaveData();
		saveData.key = thumbnailKey;
		saveData.texture = texture;
		saveData.thumbnailType = thumbnailType;
		IDataRequest request = RequestFactoryProperty.Create<IDataRequest, ImageSaveData>(saveData);
		request.Execute();
		onLoaded(texture);
	}
}
