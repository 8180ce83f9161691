/*
 * Base behaviour for NGUI popups that describe a cube type. FillInCubeHintInfo looks up localized
 * strings and builds two parallel multi-line texts, stat names and stat values, one row per stat
 * through AddStat. AddStat pads the values column when a name is too wide, so each value stays
 * beside its name. Display stat values may carry a <key> token that is swapped for its localized
 * string. PositionPopup puts an arrow at the mouse and the panel toward the vertical centre of the
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class HintPopup : MonoBehaviour
{
    public UILabel title;
    public UILabel description;
    public UILabel statTitles;
    public UILabel statValues;
    public UISprite cubeSprite;


    public UIPanel panel;
    public UIPanel arrowPanel;
    public UISprite border;
    public Vector2 panelOffsetBelow;
    public Vector2 panelOffsetAbove;

    /// <summary>
    /// Scratch builders for GetDisplayStatsValueSuffix, reused across calls and emptied by setting
    /// Length to 0.
    /// </summary>
    StringBuilder _stringBuilder = new StringBuilder();
    StringBuilder _replaceSB = new StringBuilder();


    protected virtual void Start()
    {
    }

    protected void FillInCubeHintInfo(CubeTypeData cubeData)
    {
        // A null cubeData leaves every label as it was.
        if (cubeData != null)
        {
            PersistentCubeData data = cubeData.cubeData;

            title.text = StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey);

            string t;

            var statBuilder = new StringBuilder();
            var statValueBuilder = new StringBuilder();
            t = StringTableBase<StringTable>.Instance.GetString("*STAT_HP");
            AddStat(t, data.health.ToString(), ref statBuilder, ref statValueBuilder);

            if (data.shields > 0)
            {
                t = StringTableBase<StringTable>.Instance.GetString("*STAT_SHIELDS");
                AddStat(t, data.shields.ToString(), ref statBuilder, ref statValueBuilder);
            }
            t = StringTableBase<StringTable>.Instance.GetString("*STAT_DAMAGE");
            string number = data.cpuRating.ToString();
            string multiply = "";
            // A cpuRating of 1 takes the *STAT_DAMAGE_UNIT_1 string and any other value takes the
            // _2 one; either is prefixed with a space and passed as the unit.
            if(data.cpuRating == 1)
                multiply = " " + StringTableBase<StringTable>.Instance.GetString("*STAT_DAMAGE_UNIT_1");
            else
                multiply = " " + StringTableBase<StringTable>.Instance.GetString("*STAT_DAMAGE_UNIT_2");
            AddStat(t, number, ref statBuilder, ref statValueBuilder, multiply);

            t = StringTableBase<StringTable>.Instance.GetString("*STAT_ROBO");
            // Format "0.#" drops a zero fraction, so 4 gives "4" and 3.5 gives "3.5"; healRate
            // below always shows one decimal, so 2 gives "2.0".
            AddStat(t, data.robotRating.ToString("0.#"), ref statBuilder, ref statValueBuilder);


            t = StringTableBase<StringTable>.Instance.GetString("*STAT_HEALTH");
            AddStat(t, data.healRate.ToString("0.0"), ref statBuilder, ref statValueBuilder);


            t = StringTableBase<StringTable>.Instance.GetString("*STAT_WEIGHT");
            // Mass comes from the CubeInstance on the cube's prefab; the unit string is appended
            // with no space added.
            AddStat(t, cubeData.prefab.GetComponent<CubeInstance>().DisplayedMass.ToString("0.0"), ref statBuilder, ref statValueBuilder, StringTableBase<StringTable>.Instance.GetString("*STAT_WEIGHT_UNIT"));
            
            string displayStatValueString = "";

            if(data.displayStats != null && data.displayStats.Count > 0)
            {
                // Each name is localized and upper-cased; each value is turned into a string and
                // has its <key> token localized.
                foreach (KeyValuePair<string, object> stat in data.displayStats)
                {
                    displayStatValueString = GetDisplayStatsValueSuffix(stat.Value.ToString());
                    AddStat(StringTableBase<StringTable>.Instance.GetString(stat.Key).ToUpperInvariant(), displayStatValueString, ref statBuilder, ref statValueBuilder);
                }
            }

            if(!string.IsNullOrEmpty(data.descriptionStrKey))
            {
                description.text = StringTableBase<StringTable>.Instance.GetString(data.descriptionStrKey);
            }
            else
            {
                description.text = StringTableBase<StringTable>.Instance.GetString("STR_ERROR_NO_DESCRIPTION");
            }

            statTitles.text = statBuilder.ToString();
            statValues.text = statValueBuilder.ToString();

            // With localiseSprite set, spriteName is a string-table key whose translation is the
            // sprite name.
            cubeSprite.spriteName = cubeData.cubeData.localiseSprite ? StringTableBase<StringTable>.Instance.GetString(cubeData.spriteName) : cubeData.spriteName;
        }
    }

    /// <summary>
    /// Clears only the stat columns; the title, description and sprite keep their content.
    /// </summary>
    protected void ClearCubeHintInfo()
    {
        statTitles.text = String.Empty;
        statValues.text = String.Empty;
    }

    protected void AddStat(string statName, string statValue, ref StringBuilder titleBuilder, ref StringBuilder valueBuilder, string statUnit = null)
    {
        titleBuilder.AppendLine(statName);

        // A positive offset means the name does not fit the width of statTitles; the blank line
        // before the value keeps the value beside the name's last line and keeps later rows
        // aligned.
        if(statTitles.CalculateOffsetToFit(statName) > 0)
        {
            valueBuilder.AppendLine(" ");
        }

        if(statUnit == null)
            valueBuilder.AppendLine("   " + statValue);
        else
            valueBuilder.AppendLine("   " + statValue + statUnit);
    }

    protected void PositionPopup()
    {
        // Mouse pixels are shifted to a centre origin, keeping the arrow's depth: on a 1920x1080
        // screen, a mouse at (1500, 300) becomes (540, -240).
        var mousePos = new Vector3(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2, arrowPanel.transform.localPosition.z);
        arrowPanel.transform.localPosition = mousePos;

        // Lower half: the arrow is turned 180 degrees and the panel sits above the mouse by border
        // height plus panelOffsetAbove.y, with the x offset mirrored on the right half. A mouse
        // exactly on a centre line counts as left or lower.
        if (Input.mousePosition.x <= Screen.width/2)
        {
            if (Input.mousePosition.y <= Screen.height/2)
            {
                arrowPanel.transform.localEulerAngles = new Vector3(0, 0, 180);
                panel.transform.localPosition = mousePos + new Vector3(panelOffsetAbove.x, border.height + panelOffsetAbove.y, 0);
            }
        }

        // Example: (540, -240) is lower right, so the panel lands at (540 - panelOffsetAbove.x,
        // -240 + border.height + panelOffsetAbove.y).
        if (Input.mousePosition.x > Screen.width/2)
        {
            if (Input.mousePosition.y <= Screen.height / 2)
            {
                arrowPanel.transform.localEulerAngles = new Vector3(0, 0, 180);
                panel.transform.localPosition = mousePos + new Vector3(-panelOffsetAbove.x, border.height + panelOffsetAbove.y, 0);
            }
        }

        // Upper half: the arrow is unrotated and the panel sits below the mouse by
        // panelOffsetBelow.y, with the x offset again mirrored on the right.
        if (Input.mousePosition.x <= Screen.width/2)
        {
            if (Input.mousePosition.y > Screen.height / 2)
            {
                arrowPanel.transform.localEulerAngles = new Vector3(0, 0, 0);
                panel.transform.localPosition = mousePos + new Vector3(panelOffsetBelow.x, -panelOffsetBelow.y, 0);
            }
        }

        if (Input.mousePosition.x > Screen.width/2)
        {
            if (Input.mousePosition.y > Screen.height / 2)
            {
                arrowPanel.transform.localEulerAngles = new Vector3(0, 0, 0);
                panel.transform.localPosition = mousePos + new Vector3(-panelOffsetBelow.x, -panelOffsetBelow.y, 0);
            }
        }
    }

    private string GetDisplayStatsValueSuffix(string valueString)
    {
        // The lazy pattern captures the text inside the first <...> pair; with no match, or with
        // "<>", the key is empty and the value is returned unchanged.
        var match = Regex.Match(valueString, "<(.*?)>");
        string key = match.Groups[1].Value;

        if(key != String.Empty)
        {
            _replaceSB.Length = 0;
            _replaceSB.AppendFormat("<{0}>", key);

            _stringBuilder.Length = 0;
            _stringBuilder.Append(valueString);
            // Every occurrence of that same token is replaced, so "10 <KEY>" becomes "10 "
            // followed by the localized KEY; other tokens stay as they are.
            _stringBuilder.Replace(_replaceSB.ToString(), StringTableBase<StringTable>.Instance.GetString(key));

            return _stringBuilder.ToString();
        }
        
        return valueString;
    }
}
