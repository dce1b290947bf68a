using UnityEngine;

/// <summary>
/// MonoBehaviour host that forwards Awake and OnDestroy to the browser row controller.
/// </summary>
public class syvelinGui3dEveRowBrowserPro
    : MonoBehaviour
{
    syvelinGui3dEveRowBrowserProController _controller = new syvelinGui3dEveRowBrowserProController();
    public syvelinIGui3dEveRowBrowserProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        // OnGUI layout is off, since rows render through meshes.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
