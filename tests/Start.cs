using System.Linq;
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using UnityEngine;
using Xunit;

// The engine's state is static, as it is in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the app's scene view on a scene graph as the program does, from a clean engine state.
static class Start
{
    public static msSceneController View(params Base[] children)
    {
        return View(new Scene { reference = "scene", name = "Home" }, children);
    }

    public static msSceneController View(Scene scene, params Base[] children)
    {
        msUtility.editMode = EEditMode.Normal;
        msScreen.IsForced = false;
        Screen.orientation = ScreenOrientation.Portrait;
        syvelin.Unity.Gui.System.popUp = null;
        scene.canvas.h = 9;
        foreach (Base child in children)
        {
            scene.AddChild(child);
        }
        msSceneController view = new GameObject("view").AddComponent<msSceneController>();
        view.LoadScene(scene);
        return view;
    }

    public static EveClientController Eve(msSceneController view)
    {
        return (EveClientController)view.Eve;
    }

    public static T Row<T>(msSceneController view)
    {
        return view.Rows.OfType<T>().First();
    }

    public static Icon Icon(string srcId, bool enableColors = false, byte shade = 0)
    {
        Icon icon = new Icon { srcId = srcId, enableColors = enableColors, color = new ColorByte(shade, shade, shade, 255) };
        icon.size.w = 2;
        icon.size.h = 1;
        return icon;
    }

    public static syvelinGui3dEvePopUpProController PopUp
    {
        get { return (syvelinGui3dEvePopUpProController)syvelin.Unity.Gui.System.popUp; }
    }

    public static syvelinGui3dItem Button(syvelinIGui3dBaseController row)
    {
        return row.item.transform.GetChild(0).gameObject.GetComponent<syvelinGui3dItem>();
    }
}
