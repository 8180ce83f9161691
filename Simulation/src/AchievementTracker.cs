using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Svelto.Command;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Forwards design, business and error events to GameAnalytics. Every tracking call is dropped
/// until SetBuild has run, because SetBuild calls SetUserId, which sets _initialized.
/// </summary>
internal static class AchievementTracker
{
    static bool _initialized;
    static string _userId;

    static void SetUserId(string userId)
    {
        GA.API.GenericInfo.SetCustomUserID(userId);

        if (_initialized)
            return;

        _initialized = true;
    }

    public static void SetBuild(string version, string userId)
    {
        // The build string is the version and the build number joined by a looked-up separator.
        string build = version + ResourceStrings.Lookup(-700110236) + BuildInfo.GetBuildNumber();
        GA.SettingsGA.Build = build;
        Utility.Console.Log(ResourceStrings.Lookup(-700118301) + build);
        SetUserId(userId);
    }

    public static void SetArea(int areaId, string areaName)
    {
        string area = string.Format(ResourceStrings.Lookup(-700118309), areaId, areaName);
        Utility.Console.Log(area);
        GA.SettingsGA.SetCustomArea(area);
    }

    public static void Initialize()
    {
    }

    public static void TrackEvent(string eventName)
    {
        if (_initialized)
            GA.API.Design.NewEvent(eventName);
    }

    public static void TrackEvent(string eventName, int value)
    {
        if (_initialized)
            GA.API.Design.NewEvent(eventName, (float)value);
    }

    public static void TrackEvent(string category, string eventName, int value)
    {
        // Event names are built by joining their parts with the same looked-up separator each
        // time.
        if (_initialized)
            GA.API.Design.NewEvent(category + ResourceStrings.Lookup(-700090359) + eventName, (float)value);
    }

    public static void TrackEvent(string category, string eventName)
    {
        if (_initialized)
            GA.API.Design.NewEvent(category + ResourceStrings.Lookup(-700090359) + eventName);
    }

    public static void TrackEvent(string category, string subCategory, string eventName, int value)
    {
        if (_initialized)
            GA.API.Design.NewEvent(category + ResourceStrings.Lookup(-700090359) + subCategory + ResourceStrings.Lookup(-700090359) + eventName, (float)value);
    }

    public static void TrackError(string category, string message, string details)
    {
        if (_initialized)
        {
            GA.API.Design.NewEvent(ResourceStrings.Lookup(-700118476) + category + ResourceStrings.Lookup(-700090359) + message);

            string summary = category + ResourceStrings.Lookup(-700094770) + message;
            // Double quotes become single quotes and line breaks become spaces, so the error event
            // is sent as a single line.
            string cleanSummary = summary.Replace('"', '\'').Replace('\n', ' ').Replace('\r', ' ');
            string cleanDetails = details.Replace('"', '\'').Replace('\n', ' ').Replace('\r', ' ');

            GA.API.Error.NewEvent(GA_Error.SeverityType.debug, cleanSummary + ResourceStrings.Lookup(-700094770) + cleanDetails);
        }
    }

    public static void TrackEvent(string category, string subCategory, string eventName)
    {
        if (_initialized)
            GA.API.Design.NewEvent(category + ResourceStrings.Lookup(-700090359) + subCategory + ResourceStrings.Lookup(-700090359) + eventName);
    }

    public static void TrackEvent(string category, string subCategory, string group, string eventName, int value)
    {
        if (_initialized)
            GA.API.Design.NewEvent(category + ResourceStrings.Lookup(-700090359) + subCategory + ResourceStrings.Lookup(-700090359) + group + ResourceStrings.Lookup(-700090359) + eventName, (float)value);
    }

    public static void TrackEvent(string category, string subCategory, string group, string eventName)
    {
        if (_initialized)
            GA.API.Design.NewEvent(category + ResourceStrings.Lookup(-700090359) + subCategory + ResourceStrings.Lookup(-700090359) + group + ResourceStrings.Lookup(-700090359) + eventName);
    }

    public static void TrackLevel(int level)
    {
        if (_initialized)
            GA.API.Design.NewEvent(ResourceStrings.Lookup(-700095660));
    }

    public static void TrackItemSpend(string itemName, uint amount, string currency)
    {
        if (_initialized)
            GA.API.Design.NewEvent(ResourceStrings.Lookup(-700118494) + currency + ResourceStrings.Lookup(-700090359) + itemName, (float)amount);
    }

    public static void TrackProgressStart(string category, string eventName, int value)
    {
        if (_initialized)
            GA.API.Design.NewEvent(ResourceStrings.Lookup(-700118498) + category + ResourceStrings.Lookup(-700090359) + eventName, (float)value);
    }

    public static void TrackProgressEnd(string category, string eventName, int value)
    {
        if (_initialized)
            GA.API.Design.NewEvent(ResourceStrings.Lookup(-700118413) + category + ResourceStrings.Lookup(-700090359) + eventName, (float)value);
    }

    public static void TrackResourceGain(string resourceName, uint amount)
    {
        if (_initialized)
            GA.API.Design.NewEvent(ResourceStrings.Lookup(-700118434) + resourceName, (float)amount);
    }

    public static void TrackPurchase(string itemName, uint price)
    {
        if (_initialized)
        {
            GA.API.Design.NewEvent(ResourceStrings.Lookup(-700118455) + itemName, (float)price);
            // Purchases are sent as both a design event and a business event; the price is cast to
            // int for the business event.
            GA.API.Business.NewEvent(ResourceStrings.Lookup(-700118455) + itemName, ResourceStrings.Lookup(-700088522), (int)price);
        }
    }

    public static void TrackRealPurchase(string itemName, float price)
    {
        if (_initialized)
            GA.API.Business.NewEvent(ResourceStrings.Lookup(-700118111) + itemName, ResourceStrings.Lookup(-700118114), (int)(price * 100f));
    }

    public static void TrackCustomDesign(string designName)
    {
        if (_initialized)
            GA.API.Design.NewEvent(ResourceStrings.Lookup(-700118111) + designName);
    }

    public static void TrackRevenue(double transactionId, float amount)
    {
        if (_initialized)
            GA.API.Business.NewEvent(ResourceStrings.Lookup(-700118140) + transactionId.ToString(), ResourceStrings.Lookup(-700118114), (int)(amount * 100f));
    }
}
