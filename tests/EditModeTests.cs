/*
 * Checks how the global edit mode drives the rows of a scene view: Timer mode flags every row
 * type, EditUI turns a tap into a removal pop-up, and Favorites turns taps into additions to a
 * favourite list. The last test checks that rebuilding the view cuts the old controllers loose.
 * Each test shows nodes through Start.View, assigns msUtility.editMode and checks the rows with no
 * refresh call, so the rows react to the assignment itself. The mode is set on the type, so every
 * view shares it, and each test sets the mode it relies on.
 */
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden.SceneGraph;
using Xunit;

public class EditModeTests
{
    /// <summary>
    /// Two-icon InfoColor node, which the view shows as a syvelinGui3dEveRowInfoColorProController
    /// row.
    /// </summary>
    static InfoColor door()
    {
        InfoColor node = new InfoColor { reference = "door", name = "Door" };
        node.icons.Add(Start.Icon("closed"));
        node.icons.Add(Start.Icon("open"));
        return node;
    }

    /// <summary>
    /// Two-icon InfoText node, which the view shows as a
    /// syvelinGui3dEveRowInfoColorTextProController row. Both icons have the same name.
    /// </summary>
    static InfoText alarm()
    {
        InfoText node = new InfoText { reference = "alarm", name = "Alarm" };
        node.icons.Add(Start.Icon("alarm"));
        node.icons.Add(Start.Icon("alarm"));
        return node;
    }

    [Fact]
    public void EditModeTurnsTimerModeOnAndOffInEveryRow()
    {
        IPCamera camera = new IPCamera { reference = "cam", name = "Camera" };
        camera.icons.Add(Start.Icon("camera"));
        msSceneController view = Start.View(door(), new Info { reference = "t", name = "T" }, alarm(), camera, new Irrigation { reference = "i", name = "I" });
        // One assignment sets isTimerMode on all five row kinds at once. Recording then clears it,
        // checked here on two of them.
        msUtility.editMode = EEditMode.Timer;
        Assert.True(Start.Row<syvelinGui3dEveRowInfoColorProController>(view).isTimerMode);
        Assert.True(Start.Row<syvelinGui3dEveRowInfoProController>(view).isTimerMode);
        Assert.True(Start.Row<syvelinGui3dEveRowInfoColorTextProController>(view).isTimerMode);
        Assert.True(Start.Row<syvelinGui3dEveIPCameraProController>(view).isTimerMode);
        Assert.True(Start.Row<syvelinGui3dEveIrrigationRowProController>(view).isTimerMode);
        msUtility.editMode = EEditMode.Recording;
        Assert.False(Start.Row<syvelinGui3dEveRowInfoColorProController>(view).isTimerMode);
        Assert.False(Start.Row<syvelinGui3dEveIrrigationRowProController>(view).isTimerMode);
    }

    [Fact]
    public void EditUIRemoveTakesTheNodeOutAndRebuildsTheView()
    {
        InfoText node = alarm();
        msSceneController view = Start.View(door(), node);
        msUtility.editMode = EEditMode.EditUI;
        // In EditUI a tap opens a pop-up titled with the node's name instead of acting on the
        // value.
        Start.Row<syvelinGui3dEveRowInfoColorTextProController>(view).item.Tap();
        Assert.Equal("Alarm", Start.PopUp.title);

        // The first pop-up entry removes the node: the pop-up closes, the node loses its parent,
        // and the rebuilt view holds only the door row.
        Start.PopUp.list.items[0].item.Tap();
        Assert.Null(syvelin.Unity.Gui.System.popUp);
        Assert.Null(node.parent);
        Assert.Single(view.Rows);
        Assert.IsType<syvelinGui3dEveRowInfoColorProController>(view.Rows.Single());
    }

    [Fact]
    public void FavoritesAddsTheNodeOnceAndMarksTheRowsInTheFavourite()
    {
        InfoColor node = door();
        Favorite favourite = new Favorite { reference = "fav", name = "Favourites" };
        msSceneController view = Start.View(node, alarm(), favourite);
        msUtility.editMode = EEditMode.Favorites;
        syvelinGui3dEveRowInfoColorProController row = Start.Row<syvelinGui3dEveRowInfoColorProController>(view);
        // The second tap must not add a duplicate, so favoriteList keeps one entry. The favourite
        // node is dispatched and the row shows its confirm bar.
        row.item.Tap();
        row.item.Tap();
        Assert.Single(favourite.favoriteList);
        Assert.Contains(favourite, Start.Eve(view).dispatched);
        Assert.True(row.baseItemRow.isConfirmActionBarVisible);

        // Entering the mode again marks the rows already in the favourite, and only those.
        msUtility.editMode = EEditMode.Normal;
        Assert.False(row.baseItemRow.isConfirmActionBarVisible);
        msUtility.editMode = EEditMode.Favorites;
        Assert.True(row.baseItemRow.isConfirmActionBarVisible);
        Assert.False(Start.Row<syvelinGui3dEveRowInfoColorTextProController>(view).baseItemRow.isConfirmActionBarVisible);
    }

    [Fact]
    public void RebuildingTheViewDestroysTheControllersAndRowsShownBefore()
    {
        InfoColor node = door();
        msSceneController view = Start.View(node, alarm());
        List<IBaseMVController> shown = view.MVControllers.ToList();
        syvelinGui3dEveRowInfoColorProController row = Start.Row<syvelinGui3dEveRowInfoColorProController>(view);

        view.RefreshCurrentNode();
        // A destroyed controller reports referenceID "-1", and its row's game object is
        // deactivated.
        Assert.All(shown, mvc => Assert.Equal("-1", mvc.referenceID));
        Assert.False(row.item.gameObject.activeSelf);
        // Neither a mode change nor a server value reaches the old row afterwards, so it keeps
        // isTimerMode false and value 0.
        msUtility.editMode = EEditMode.Timer;
        node.SetValue(1, EChanger.Controller);
        Assert.False(row.isTimerMode);
        Assert.Equal(0, row.value);

        // Showing another node and loading a scene tear down the same way.
        shown = view.MVControllers.ToList();
        // A bare Base node yields no rows, but the previous controllers are still destroyed.
        view.ShowNode(new Base());
        Assert.All(shown, mvc => Assert.Equal("-1", mvc.referenceID));
        Assert.Empty(view.Rows);
        view.ShowNode(node.parent);
        shown = view.MVControllers.ToList();
        view.LoadScene(new Scene());
        Assert.All(shown, mvc => Assert.Equal("-1", mvc.referenceID));
    }
}
