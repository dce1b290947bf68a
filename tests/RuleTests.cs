/*
 * Checks helpers with fixed inputs and expected outputs: a JSON round trip for GardenModel lists,
 * text formatting from key/value entries, and layout sizing math in msUtility.
 */
using System;
using System.Collections.Generic;
using syvelin.Eden.SceneGraph;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void GardenModelJsonRoundTripsAndAnEmptyValueHoldsNoPrograms()
    {
        string json = GardenModel.ToJSON(new List<GardenModel> { new GardenModel(2, 65, false, TimeSpan.FromMinutes(90)) });
        GardenModel model = Assert.Single(GardenModel.FromJSON(json));
        Assert.Equal(2, model.zone);
        Assert.Equal(65, model.days);
        Assert.False(model.enabled);
        Assert.Equal(TimeSpan.FromMinutes(90), model.duration);
        // Both an empty string and null parse to an empty list instead of failing.
        Assert.Empty(GardenModel.FromJSON(""));
        Assert.Empty(GardenModel.FromJSON(null));
    }

    [Fact]
    public void TextFormatKeepsTheTextOfANonNumber()
    {
        List<TextFormatEntry> entries = new List<TextFormatEntry>
        {
            new TextFormatEntry { key = "prefix", value = "<" },
            new TextFormatEntry { key = "decimals", value = "2" },
            new TextFormatEntry { key = "suffix", value = ">" }
        };
        // A value that is not a number keeps its text and gets only the prefix and suffix; a
        // numeric value also gets the decimals setting, so -3 becomes -3.00.
        Assert.Equal("<open>", msUtility.AsTextFormatString("open", msUtility.AsMSTextFormat(entries)));
        Assert.Equal("<-3.00>", msUtility.AsTextFormatString("-3", msUtility.AsMSTextFormat(entries)));
    }

    [Fact]
    public void LayoutHelpers()
    {
        Assert.Equal(1.5f, msUtility.CalculateHeightRow(0.5f));
        Assert.Equal(new Vector3(2, 1), msUtility.CalculateComponentSize(10, 2));
        Assert.Equal(new Vector3(0.5f, 0.5f), msUtility.CalculateComponentSize(0.5f, 1));
        Assert.Equal(new Vector3(0.25f, 0.5f, 1), msUtility.CalculateScale(new Vector3(4, 2), 0.5f));
        // A zero size scales to zero on every axis, z included, while the nonzero case above
        // yields a z of 1.
        Assert.Equal(Vector3.zero, msUtility.CalculateScale(Vector3.zero, 0.75f));
        Assert.Equal(0.5f, msUtility.TextOverFlowScale(new List<float> { 1, 2 }, 6));
        // Widths 5 and 5 in a space of 6 give 0, while 1 and 2 give 0.5.
        Assert.Equal(0f, msUtility.TextOverFlowScale(new List<float> { 5, 5 }, 6));
    }
}
