/*
 * A mutable holder pairing a thumbnail path with its ThumbnailType.
 */
using UnityEngine;
using Mothership;
using Mothership.Garage.Thumbnail;

internal sealed class ThumbnailDescriptor
{
    public string Path;
    public ThumbnailType Kind;
}
