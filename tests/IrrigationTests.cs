/*
 * Checks the irrigation pop-up. Tapping the row builds one garden row per program decoded from the
 * node's JSON value, and the garden rows edit zones and programs. Closing the pop-up encodes the
 * rows back into the value and dispatches the node.
 */
using System;
using System.Collections.Generic;
using syvelin.Eden.SceneGraph;
using Xunit;

public class IrrigationTests
{
    [Fact]
    public void IrrigationPopUpEditsThePrograms()
    {
        Irrigation node = new Irrigation { reference = "irrigation", name = "Irrigation" };
        Switch lawn = new Switch { reference = "lawn", name = "Lawn" };
        Switch hedge = new Switch { reference = "hedge", name = "Hedge", value = 1 };
        node.zonesList.Add(lawn);
        node.zonesList.Add(hedge);
        // Two programs: the first on the lawn zone and the second on the hedge zone, as the
        // manualState checks below show.
        node.value = GardenModel.ToJSON(new List<GardenModel> { new GardenModel(0, 3, true, TimeSpan.FromMinutes(5)), new GardenModel(1, 4, false, TimeSpan.FromMinutes(9)) });
        msSceneController view = Start.View(node);
        syvelinGui3dEveIrrigationRowProController row = Start.Row<syvelinGui3dEveIrrigationRowProController>(view);

        row.item.Tap();
        Assert.Equal(2, row.garderRows.Count);
        syvelinGui3dRowGardenProController first = (syvelinGui3dRowGardenProController)row.garderRows[0];
        syvelinGui3dRowGardenProController second = (syvelinGui3dRowGardenProController)row.garderRows[1];
        // zones maps each zone's reference to its name.
        Assert.Equal("Lawn", first.zones["lawn"]);
        Assert.False(first.manualState);
        Assert.True(second.manualState);

        // The manual switch writes the zone, which is dispatched; the zone's change reaches the rows that show it.
        first.ToggleManualState();
        Assert.Equal(1, lawn.value);
        Assert.Contains(lawn, Start.Eve(view).dispatched);
        hedge.SetValue(0, EChanger.Controller);
        Assert.False(second.manualState);
        // The lawn now has value 1, so selecting zone 0 makes the second row's manualState follow
        // the lawn instead of the hedge.
        second.SelectZone(0);
        Assert.True(second.manualState);

        row.TapAddRow();
        Assert.Equal(3, row.garderRows.Count);
        first.TapDelete();
        Assert.Equal(2, row.garderRows.Count);

        row.ClosePopUp();
        Assert.Empty(row.garderRows);
        List<GardenModel> saved = GardenModel.FromJSON(node.value);
        Assert.Equal(2, saved.Count);
        Assert.Equal(0, saved[0].zone);
        // After the first program is deleted, saved[0] is the former second program, now on zone
        // 0, and saved[1] is the added row, whose days value is 127.
        Assert.Equal(127, saved[1].days);
        Assert.Contains(node, Start.Eve(view).dispatched);

        // While the server's reply is pending, closing keeps the value.
        string pending = node.value;
        // No Answer was given, so the earlier dispatch is still pending and this close leaves the
        // value unchanged.
        row.item.Tap();
        row.TapAddRow();
        row.ClosePopUp();
        Assert.Equal(pending, node.value);
    }
}
