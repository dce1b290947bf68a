/*
 * Unity component for a drop-down row: Awake turns off the OnGUI layout pass and hands wake-up to
 * its controller, and OnDestroy forwards teardown.
 */
using UnityEngine;

public class syvelinGui3dEveRowDropDownPro
    : MonoBehaviour
{
    syvelinGui3dEveRowDropDownProController _controller = new syvelinGui3dEveRowDropDownProController();
    public syvelinIGui3dEveRowDropDownProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
