using System.Collections.Generic;

/// <summary>
/// The quality levels the server sends for automatic quality: the levels of zero and above, and
/// the negative penalty levels.
/// </summary>
internal sealed class QualityLevelResponse
{
    public List<AutoQualityChooser.QualityLevelData> LowBenchmarkValue;
    public List<AutoQualityChooser.QualityLevelData> HighBenchmarkValue;
}
