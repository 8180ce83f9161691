using System.Collections.Generic;
using System.IO;
using Svelto.ServiceLayer;

/// <summary>
/// Keeps a garage slot's revision on disk: the value is stored for the slot, and the slot-state
/// file is written again with one "a_b:value" line per slot, the form LoadSlotStatesRequest reads.
/// Slots already in the file are read in first, so they stay. Answers the stored value.
/// </summary>
internal sealed class SaveSlotRequest : IAnswerOnComplete<uint>, IServiceRequest<SlotEntry>, SlotIndexRequest, IServiceRequest
{
    SlotEntry _entry;

    IServiceAnswer<uint> _answer;

    public void Inject(SlotEntry entry)
    {
        _entry = entry;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        LoadSlotStatesRequest load = new LoadSlotStatesRequest();
        load.Inject(new LoadSlotRequestInput { slotId = _entry.slotId });
        load.Execute();

        Dictionary<UniqueSlotIdentifier, uint> revisions = FileCache.uniqueSlotIdentifiersAndRevisionsInformations;
        revisions[_entry.slotId] = _entry.sequence;

        List<string> lines = new List<string>();
        foreach (KeyValuePair<UniqueSlotIdentifier, uint> revision in revisions)
        {
            lines.Add(revision.Key + ":" + revision.Value);
        }
        string path = StoragePaths.GetLocationLabel();
        string folder = Path.GetDirectoryName(path);
        if (folder.Length > 0)
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllLines(path, lines.ToArray());

        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(_entry.sequence);
        }
    }
}
