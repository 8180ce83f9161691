using System.IO;
using Svelto.ServiceLayer;
using Xunit;

// Garage thumbnails: the revision saved for a slot is kept in the slot-state file, so the
// next session's slot-state read (the cache empty again) finds it.
namespace Tests.Services
{
public class SlotStateTests
{
    [Fact]
    public void SavedSlotRevisionIsReadBackInTheNextSession()
    {
        string file = StoragePaths.GetLocationLabel();
        File.Delete(file);
        FileCache.uniqueSlotIdentifiersAndRevisionsInformations.Clear();
        try
        {
            uint saved = 0;
            SaveSlotRequest save = new SaveSlotRequest();
            save.Inject(new SlotEntry { slotId = new UniqueSlotIdentifier(3, 4), sequence = 7 });
            save.SetAnswer(new ServiceAnswer<uint>(value => saved = value)).Execute();
            Assert.Equal(7u, saved);

            FileCache.uniqueSlotIdentifiersAndRevisionsInformations.Clear();
            uint read = 0;
            LoadSlotStatesRequest load = new LoadSlotStatesRequest();
            load.Inject(new LoadSlotRequestInput { slotId = new UniqueSlotIdentifier(3, 4) });
            load.SetAnswer(new ServiceAnswer<uint>(value => read = value)).Execute();
            Assert.Equal(7u, read);
        }
        finally
        {
            File.Delete(file);
            FileCache.uniqueSlotIdentifiersAndRevisionsInformations.Clear();
        }
    }
}
}
