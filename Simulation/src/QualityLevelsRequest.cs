using System.Collections.Generic;
using Utility;
using PlayerEvriVex;

internal sealed class QualityLevelsRequest : MessageServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<QualityLevelResponse>, ISessionRequest, Svelto.ServiceLayer.IServiceRequest
{
	/// <summary>
	/// Service name and key for the message service, used as given.
	/// </summary>
	public QualityLevelsRequest() : base("hdkhahSlowlwoll", "peapeeyauSlednahLadonteWokahaParu")
    {
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<QualityLevelResponse> answer)
    {
        // Despite its name, this field holds the single answer object; success is reported through
        // its succeed callback.
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        return Message.Create("getAutoQualityProfiles", new object[0]);
    }

    /// <summary>
    /// Parses the reply immediately but defers delivery to successAction, so the answer is only
    /// invoked when the base class runs that action.
    /// </summary>
    protected override void ProcessResponse(Message message)
    {
        QualityLevelResponse result = ParseQualityLevels(message);
        successAction = delegate
        {
            Svelto.ServiceLayer.IServiceAnswer<QualityLevelResponse> answer = failureAnswer as Svelto.ServiceLayer.IServiceAnswer<QualityLevelResponse>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(result);
            }
        };
    }
	
	private QualityLevelResponse ParseQualityLevels(Message message)
    {
        List<AutoQualityChooser.QualityLevelData> list = new List<AutoQualityChooser.QualityLevelData>();
		List<AutoQualityChooser.QualityLevelData> list2 = new List<AutoQualityChooser.QualityLevelData>();
		
        // Message fields are read sequentially. Layout: level count, then for each level its
        // number, a multiplier count, and that many floats. For example, [1, 2, 2, 0.5, 0.8] gives
        // level 2 with two multipliers.
        uint num = 0u;
        int levelCount = message.GetInt(num++);
        for (int levelIndex = 0; levelIndex < levelCount; ++levelIndex)
        {
            AutoQualityChooser.QualityLevelData qualityLevelData = new AutoQualityChooser.QualityLevelData();
            qualityLevelData.level = message.GetInt(num++);
            int multiplierCount = message.GetInt(num++);
            for (int i = 0; i < multiplierCount; ++i)
            {
                qualityLevelData.levelMults[GetMultiplierKey(i)] = message.GetFloat(num++);
            }
            // Levels with a negative number go to the second list (HighBenchmarkValue); zero and above go to LowBenchmarkValue.
            if (qualityLevelData.level >= 0)
            {
                list.Add(qualityLevelData);
            }
            else
            {
                list2.Add(qualityLevelData);
            }
        }
		
		QualityLevelResponse result = new QualityLevelResponse();
		result.LowBenchmarkValue = list;
		result.HighBenchmarkValue = list2;
		
		return result;
    }

    private string GetMultiplierKey(int index)
    {
        switch (index)
        {
            case 0:
                return "Android";

            case 1:
                return "peanotahSelpiCesnradNerakaharnook";

            case 2:
                return "peanotahSelpiDesnradNerakaharnook";

            case 3:
                return "peanotahSelpiSasnradNerakaharnook";

            // Indexes beyond 3 reuse the index-0 key, so extra multipliers overwrite that entry.
            default:
                return "Android";
        }
    }
}
