using Svelto.ServiceLayer;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loads the save file once into a static cache shared by all instances.
/// </summary>
sealed class ReadSaveFileRequest : IAnswerOnComplete<System.Collections.Generic.List<byte>>, HintFlagsLoadRequest, IServiceRequest
{
    IServiceAnswer<System.Collections.Generic.List<byte>> answer;

    public IServiceRequest SetAnswer(IServiceAnswer<List<byte>> answer)
    {
        this.answer = answer;
        return this;
    }

    public void Execute()
    {
        if (FileCache.Data == null)
        {
            // A missing file is cached as an empty array, so the file is never checked again.
            if (File.Exists(ResourceStrings.Lookup(-700075693)))
            {
                using (var stream = new FileStream(ResourceStrings.Lookup(-700075693), FileMode.Open, FileAccess.Read))
                {
                    FileCache.Data = new byte[stream.Length];
                    // A single Read call with an int cast of the length.
                    stream.Read(FileCache.Data, 0, (int)stream.Length);
                }
            }
            else
            {
                FileCache.Data = new byte[0];
            }
        }

        if (answer != null && answer.succeed != null)
            answer.succeed(new List<byte>(FileCache.Data));
    }
}
