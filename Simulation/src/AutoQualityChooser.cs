/*
 * Estimates device power from shader level, CPU core count and graphics memory, then compares it
 * with a screen-size reference scaled by per-level thresholds to suggest a quality preset.
 * CalculateQualityLevels is the entry point. SortDataScopes first replaces the default threshold
 * lists with values taken from the supplied level data for the current platform scope.
 * ChooseQualityLevel then applies the suggested level to QualitySettings only when the PlayerPrefs
 * key is absent, and otherwise just recomputes it. In both cases a suggestion of level zero can
 * become a negative penalty level, which is passed to AchievementTracker.SetArea and logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoQualityChooser
{
    /// <summary>
    /// Key used to read levelMults. It stays "Android" unless the platform is iPhone or WebGL.
    /// </summary>
    private string calcScope;
    /// <summary>
    /// Threshold multipliers indexed by quality level; entry i+1 is the bar a device must beat to
    /// move past level i. SortDataScopes overwrites the defaults.
    /// </summary>
    private List<float> levelGPURefMinMax;
    /// <summary>
    /// Penalty multipliers in descending level order, consulted only when the suggested level is
    /// zero.
    /// </summary>
    private List<float> penaltyGPURefMinMax;

    public class QualityLevelData
    {
        public int level;
        /// <summary>
        /// Must contain an entry for calcScope, or SortDataScopes throws KeyNotFoundException when
        /// it reads the value.
        /// </summary>
        public Dictionary<string, float> levelMults = new Dictionary<string, float>();
    }

    public AutoQualityChooser()
    {
        calcScope = "Android";
        levelGPURefMinMax = new List<float>
        {
            5f,
            30f,
            80f,
            130f,
            200f,
            320f
        };
        penaltyGPURefMinMax = new List<float>
        {
            2.5f,
            1.2f,
            0.6f,
            0.3f,
            0.1f
        };
    }

    public void CalculateQualityLevels(List<QualityLevelData> qualityLevelDatas, List<QualityLevelData> penaltyLevelDatas)
    {
        SortDataScopes(qualityLevelDatas, penaltyLevelDatas);
        ChooseQualityLevel();
    }

    private void SortDataScopes(List<QualityLevelData> inQualityLevelDatas, List<QualityLevelData> inPenaltyLevelDatas)
    {
        calcScope = "Android";
        string platformName = BuildInfo.GetPlatformName();
        if (platformName == "IPhonePlayer" || platformName == "WebGLPlayer")
        {
            calcScope = BuildInfo.GetPlatformScope();
        }

        // Ascending sort so that each list index matches its quality level.
        inQualityLevelDatas.Sort(delegate(QualityLevelData x, QualityLevelData y)
        {
            return x.level.CompareTo(y.level);
        });
        // Penalty data is sorted in descending level order, the reverse of the quality data.
        inPenaltyLevelDatas.Sort((QualityLevelData x, QualityLevelData y) => -x.level.CompareTo(y.level));
        levelGPURefMinMax.Clear();
        for (int i = 0; i < inQualityLevelDatas.Count; i++)
        {
            levelGPURefMinMax.Add(inQualityLevelDatas[i].levelMults[calcScope]);
        }
        penaltyGPURefMinMax.Clear();
        for (int j = 0; j < inPenaltyLevelDatas.Count; j++)
        {
            penaltyGPURefMinMax.Add(inPenaltyLevelDatas[j].levelMults[calcScope]);
        }
    }

    private void ChooseQualityLevel()
    {
        if (!PlayerPrefs.HasKey("autoqualitytellme"))
        {
            FirstTime();
        }
        else
        {
            AnotherTime();
        }
    }

    private void FirstTime()
    {
        float someGPURef = SomeGPURef();
        // Pixel count plus a fixed offset, scaled down; for 1920x1080, (2073600 + 120000) *
        // 0.00006 ≈ 131.6.
        float someResRef = ((Screen.width * Screen.height + 120000) * 6E-05f);
        int levelAccordingly = LevelAccordingly(someGPURef, someResRef);
        QualitySettings.SetQualityLevel(levelAccordingly);
        ApplyPenalyIfNeeded(someGPURef, someResRef, levelAccordingly);
    }

    private void AnotherTime()
    {
        float someGPURef = SomeGPURef();
        float someResRef = ((Screen.width * Screen.height + 120000) * 6E-05f);
        int levelAccordingly = LevelAccordingly(someGPURef, someResRef);
        ApplyPenalyIfNeeded(someGPURef, someResRef, levelAccordingly);
    }

    /// <summary>
    /// Calculate Reference GPU And Cpu Power For Device
    /// </summary>
    private float SomeGPURef()
    {
        float someGPURef = 0f;
        float graphicsShaderLevel = SystemInfo.graphicsShaderLevel;
        float graphicsMemorySize = SystemInfo.graphicsMemorySize;
        float processorCount = SystemInfo.processorCount;
        // Base score from shader level, then multiplied by core count and memory; for example,
        // level 50 gives 3000, 8 cores makes 9000, and 2048 MB makes 18000.
        if (graphicsShaderLevel < 10f)
        {
            someGPURef = 1000f;
        }
        else if (graphicsShaderLevel < 20f)
        {
            someGPURef = 1300f;
        }
        else if (graphicsShaderLevel < 30f)
        {
            someGPURef = 2000f;
        }
        else
        {
            someGPURef = 3000f;
        }
        
        if (processorCount >= 6f)
        {
            someGPURef *= 3f;
        }
        else if (processorCount >= 3f)
        {
            someGPURef *= 2f;
        }
        
        if (graphicsMemorySize >= 512f)
        {
            someGPURef *= 2f;
        }
        else if (graphicsMemorySize <= 128f)
        {
            someGPURef /= 2f;
        }
        
        return someGPURef;
    }

    /// <summary>
    /// This function finds the appropriate quality for device
    /// </summary>
    /// <param name="deviceGPURef">Calculated GPU and CPU Power</param>
    /// <param name="desiredResRef">Current Resolution on Screen</param>
    /// <returns>Calculated Suggested Quality Preset</returns>
    private int LevelAccordingly(float deviceGPURef, float desiredResRef)
    {
        int index = 0;
        // Advances while the device beats the next level's bar, capped at the last preset. With
        // the default list, resRef 131.6 and gpu 18000, it passes 30x (3948), 80x (10529) and 130x
        // (17110), stops at 200x (26323) and returns 3.
        for (; index < QualitySettings.names.Length - 1 && deviceGPURef > desiredResRef * levelGPURefMinMax[index + 1]; ++index) {}
        return index;
    }

    /// <summary>
    /// This function finds if we should apply penalty for devices or not
    /// </summary>
    /// <param name="deviceGPURef">Calculated GPU and CPU Power</param>
    /// <param name="desiredResRef">Current Resolution on Screen</param>
    /// <param name="minLevelToApply">Suggested Quality Preset For This Device</param>
    private void ApplyPenalyIfNeeded(float deviceGPURef, float desiredResRef, int minLevelToApply)
    {
        // A penalty is only computed for the lowest preset.
        if (minLevelToApply == 0)
        {
            int index = 0;
            // Counts the leading penalty thresholds the device fails to exceed; gpu 250 with
            // resRef 131.6 fails 2.5x (329) but beats 1.2x (158), giving -1.
            for (; index < penaltyGPURefMinMax.Count && deviceGPURef <= desiredResRef * penaltyGPURefMinMax[index]; ++index) {}
            minLevelToApply = -index;
        }

        AchievementTracker.SetArea(minLevelToApply, calcScope);
        UseQualityLevel(minLevelToApply);
    }

    /// <summary>
    /// This function prints the calculated Quality Level for device
    /// </summary>
    /// <param name="levelToApply">Suggested Quality Preset For This Device</param>
    private void UseQualityLevel(int levelToApply)
    {
        string str = levelToApply.ToString();
        // Negative penalty levels are logged without a preset name.
        if (levelToApply >= 0 && levelToApply < QualitySettings.names.Length)
        {
            str = str + " (" + QualitySettings.names[levelToApply] + ")";
        }

        Utility.Console.Log("---- Suggested Quality Level : " + str);
    }

    /// <summary>
    /// Returns of the calculated Data Scope For Device
    /// </summary>
    private string CalcScopeString(int calcScope)
    {
        switch (calcScope)
        {
        case 0:
            return "Android";
        case 1:
            return "4Measures";
        case 2:
            return "3Measures";
        case 3:
            return "2Measures";
        default:
            return "Android";
        }
    }

    private static int SortComparisonFunction(QualityLevelData x, QualityLevelData y)
    {
        return x.level.CompareTo(y.level);
    }
}
