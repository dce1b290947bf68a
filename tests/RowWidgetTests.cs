/*
 * Runs four row widget types through one shared check of their button. Each test builds a row on a
 * new GameObject, counts its open event in a local, and passes getter and setter lambdas to
 * checkButtonRow. The same taps and asserts then run against each row's own event and properties.
 * The helper changes row state in a fixed order (timer mode, disable, hide, visual style) and
 * restores each flag before the next, so every assertion sees one change at a time.
 */
using System;
using UnityEngine;
using Xunit;

public class RowWidgetTests
{
    // A tap on the row's button raises its open callback, or in timer mode the child-component
    // click; a disabled row dims the button and takes input off both; hiding hides the button; the
    // button sits at the row's right edge in row style and fills the row in icon style.
    static void checkButtonRow(syvelinIGui3dBaseController row, Func<int> opened, Action<bool> setTimerMode, Action<bool> setDisable, Action<bool> setHide, Action<syvelinGui3dEveRowChildComponentProEvent> onChild)
    {
        int childClicks = 0;
        // The lambda takes no arguments, so it fits the child-component event delegate; each raise
        // adds one to childClicks.
        onChild(() => childClicks++);
        syvelinGui3dItem button = Start.Button(row);
        // With the row 6 wide and 1 high, the button is expected to be 1 by 1 and to sit at x 5,
        // which is 6 minus its width, with a small negative z offset.
        row.item.size = new Vector3(6, 1);
        row.Update();
        Assert.Equal(new Vector3(5, 0, -0.001f), button.transform.localPosition);
        Assert.Equal(new Vector3(1, 1), button.size);

        button.Tap();
        Assert.Equal(1, opened());
        setTimerMode(true);
        button.Tap();
        // opened stays at 1 because in timer mode the tap reaches only the child-component
        // callback.
        Assert.Equal(1, opened());
        Assert.Equal(1, childClicks);
        setTimerMode(false);

        setDisable(true);
        Assert.Equal(0.5f, button.transparency);
        Assert.False(row.item.isInteractive);
        button.Tap();
        // Still 1, because the tap on the disabled row must not reach the open callback.
        Assert.Equal(1, opened());
        // Re-enabling first keeps the hide check separate from the disabled transparency.
        setDisable(false);
        setHide(true);
        Assert.True(button.mesh.isTrasparent);

        row.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        row.Update();
        Assert.Equal(row.item.size, button.size);
    }

    [Fact]
    public void BrowserRow()
    {
        syvelinIGui3dEveRowBrowserProController row = new GameObject("browser").AddComponent<syvelinGui3dEveRowBrowserPro>().syvelinController;
        int opened = 0;
        row.onOpenBrowserCallback += sender => opened++;
        checkButtonRow(row, () => opened, on => row.isTimerMode = on, on => row.IsDisable = on, on => row.IsHide = on, callback => row.onClickComponentCallback += callback);
    }

    [Fact]
    public void ChartRow()
    {
        syvelinIGui3dEveRowChartProController row = new GameObject("chart").AddComponent<syvelinGui3dEveRowChartPro>().syvelinController;
        int opened = 0;
        row.onChartPopUpClick += sender => opened++;
        checkButtonRow(row, () => opened, on => row.isTimerMode = on, on => row.IsDisable = on, on => row.IsHide = on, callback => row.onClickComponentCallback += callback);
    }

    [Fact]
    public void DatePickerRow()
    {
        syvelinIGui3dEveRowDatePickerProController row = new GameObject("datePicker").AddComponent<syvelinGui3dEveRowDatePickerPro>().syvelinController;
        int opened = 0;
        row.onDatePickerPopUpClick += sender => opened++;
        checkButtonRow(row, () => opened, on => row.isTimerMode = on, on => row.IsDisable = on, on => row.IsHide = on, callback => row.onClickComponentCallback += callback);
    }

    [Fact]
    public void DropDownRow()
    {
        syvelinIGui3dEveRowDropDownProController row = new GameObject("dropDown").AddComponent<syvelinGui3dEveRowDropDownPro>().syvelinController;
        int opened = 0;
        row.onDropDownPopUpClick += sender => opened++;
        checkButtonRow(row, () => opened, on => row.isTimerMode = on, on => row.IsDisable = on, on => row.IsHide = on, callback => row.onClickComponentCallback += callback);
    }
}
