/*
 * Checks the three info rows against their nodes. InfoColor picks its colour from the value, Info
 * runs its value through the TextFormat entries, and InfoText shows text0 or text1 with the
 * matching colour. Values set with EChanger.Controller update the rows directly. A SetValue with
 * no changer is dispatched instead and waits for Start.Eve(view).Answer().
 */
using System.Linq;
using syvelin.Eden.SceneGraph;
using UnityEngine;
using Xunit;

public class InfoRowTests
{
    [Fact]
    public void InfoColorRowShowsValueAndColourAndFollowsServerAndLocalChanges()
    {
        InfoColor node = new InfoColor { reference = "door", name = "Door", color0 = new ColorByte(1, 2, 3, 255), color1 = new ColorByte(4, 5, 6, 255) };
        node.icons.Add(Start.Icon("closed"));
        node.icons.Add(Start.Icon("open", true, 9));
        msSceneController view = Start.View(node);
        syvelinGui3dEveRowInfoColorProController row = Start.Row<syvelinGui3dEveRowInfoColorProController>(view);
        Assert.Equal(0, row.value);
        // Value 0 shows color0 converted to Color32.
        Assert.Equal(new Color32(1, 2, 3, 255), row.color);

        // Value 1 takes the icon's colour, as that icon enables colours; any other value keeps it.
        node.SetValue(1, EChanger.Controller);
        Assert.Equal(new Color32(9, 9, 9, 255), row.color);
        node.SetValue(7, EChanger.Controller);
        Assert.Equal(7, row.value);
        Assert.Equal(new Color32(9, 9, 9, 255), row.color);

        // A local change is dispatched, and the feedback bar stays up until the answer arrives.
        // Afterwards the row shows value 0 and color0 again.
        node.SetValue(0);
        Assert.Contains(node, Start.Eve(view).dispatched);
        Assert.True(row.isFeedbackBarVisible);
        Start.Eve(view).Answer();
        Assert.False(row.isFeedbackBarVisible);
        Assert.Equal(0, row.value);
        Assert.Equal(new Color32(1, 2, 3, 255), row.color);
    }

    [Fact]
    public void InfoRowShowsTheValueThroughItsTextFormat()
    {
        Info formatted = new Info { reference = "t", name = "Temperature", value = "21.456", color = new ColorByte(10, 20, 30, 255) };
        formatted.TextFormat.Add(new TextFormatEntry { key = "prefix", value = "T " });
        formatted.TextFormat.Add(new TextFormatEntry { key = "decimals", value = "1" });
        formatted.TextFormat.Add(new TextFormatEntry { key = "suffix", value = " °C" });
        Info raw = new Info { reference = "r", name = "Raw", value = "3.14159" };
        msSceneController view = Start.View(formatted, raw);
        syvelinGui3dEveRowInfoProController row = (syvelinGui3dEveRowInfoProController)view.Rows.First();
        // The entries prefix "T ", decimals "1" and suffix " °C" turn "21.456" into "T 21.5 °C".
        // The node without entries shows "3.14159" unchanged.
        Assert.Equal("T 21.5 °C", row.value);
        Assert.Equal(new Color32(10, 20, 30, 255), row.textColor);
        Assert.Equal("3.14159", ((syvelinGui3dEveRowInfoProController)view.Rows.Last()).value);

        formatted.SetValue("19", EChanger.Controller);
        // Formatting runs again on each change, so "19" is padded to one decimal as "T 19.0 °C".
        Assert.Equal("T 19.0 °C", row.value);
    }

    [Fact]
    public void InfoTextRowShowsTheTextAndColourOfValueZeroOrOne()
    {
        InfoText node = new InfoText { reference = "alarm", name = "Alarm", text0 = "Off", text1 = "On", color0 = new ColorByte(1, 1, 1, 255), color1 = new ColorByte(2, 2, 2, 255) };
        node.icons.Add(Start.Icon("alarm"));
        node.icons.Add(Start.Icon("alarm"));
        msSceneController view = Start.View(node);
        syvelinGui3dEveRowInfoColorTextProController row = Start.Row<syvelinGui3dEveRowInfoColorTextProController>(view);
        Assert.Equal("Off", row.valueText);
        Assert.Equal(new Color32(1, 1, 1, 255), row.color);

        node.SetValue(1, EChanger.Controller);
        Assert.Equal("On", row.valueText);
        Assert.Equal(new Color32(2, 2, 2, 255), row.color);
        // Any value other than 0 keeps text1 and color1, so 5 shows "On" just as 1 does.
        node.SetValue(5, EChanger.Controller);
        Assert.Equal("On", row.valueText);
        Assert.Equal(new Color32(2, 2, 2, 255), row.color);
    }
}
