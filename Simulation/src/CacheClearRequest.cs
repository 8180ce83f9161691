/*
 * Clears the client's icon caches on request. Execute replaces the in-memory revision map and icon
 * LRU with empty ones, deletes this device's cache files from the storage base path, and then
 * reports through the answer given to SetAnswer. SetAnswer must be called before Execute for any
 * callback to fire.
 */
using System.Collections.Generic;
using System.IO;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class CacheClearRequest : ServiceRequestBase3, IAnswerOnComplete, IServiceRequest
{
    private IServiceAnswer answer;
    private ServiceBehaviour _serviceBehaviour;

    public CacheClearRequest()
    {
        // This behaviour object is used only as the argument to the failed callback.
        _serviceBehaviour = new ServiceBehaviour(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700075640));
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        this.answer = answer;

        return this;
    }

    public void Execute()
    {
        FileCache.uniqueSlotIdentifiersAndRevisionsInformations = new Dictionary<UniqueSlotIdentifier, uint>();
        // The fresh LRU holds at most 150 textures, and the old entries are dropped by replacing
        // the instance rather than clearing it.
        FileCache.workshopIconsCache = new LruCache<string, Texture2D>(150);

        var iconsPath  = StoragePaths.GetBasePath();
        var deviceHash = StoragePaths.ComputeDeviceHash();

        // Only file names matching the pattern built around this device's hash are deleted. A
        // missing base directory makes Directory.GetFiles throw, and then neither callback runs.
        string[] allfiles = Directory.GetFiles(iconsPath, ResourceStrings.Lookup(-700093122) + deviceHash + ResourceStrings.Lookup(-700093122));

        for (int index = 0; index < allfiles.Length; ++index)
        {
            File.Delete(allfiles[index]);
        }

        // Success takes priority: failed is invoked only when the answer has no succeed callback.
        if (answer != null && answer.succeed != null)
            answer.succeed();
        else if (answer != null && answer.failed != null)
            answer.failed(_serviceBehaviour);
    }
}
