/*
 * Unity component holding a date-picker row controller: Awake disables the OnGUI layout pass and
 * wakes the controller, and OnDestroy passes teardown to it.
 */
using UnityEngine;

public class syvelinGui3dEveRowDatePickerPro
    : MonoBehaviour
{
    syvelinGui3dEveRowDatePickerProController _controller = new syvelinGui3dEveRowDatePickerProController();
    public syvelinIGui3dEveRowDatePickerProController syvelinController { get { return _controller; } }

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
