/*
 * Unity component that owns a chart row controller: Awake turns off the OnGUI layout pass and
 * wakes the controller, and OnDestroy tears it down.
 */
using UnityEngine;

public class syvelinGui3dEveRowChartPro
    : MonoBehaviour
{
    syvelinGui3dEveRowChartProController _controller = new syvelinGui3dEveRowChartProController();
    public syvelinIGui3dEveRowChartProController syvelinController { get { return _controller; } }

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
