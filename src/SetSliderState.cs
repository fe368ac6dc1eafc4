/*
 * Keeps a slider and its on/off labels in step with a flag held in Persistent.self for either the
 * hint arrow or auto-takeoff. OnEnable copies the stored flag into the slider, and SwitchState
 * reads the slider back, shows the matching label and passes the choice on. If both bools are set,
 * the auto-takeoff flag is applied last and wins.
 */
using UnityEngine;

public class SetSliderState : MonoBehaviour
{
    public UILabel OnState, OffState;
    public UISlider Slider;
    public bool hintArrow;
	public bool autoTakeoff;
    private bool isOn;

    private void OnEnable()
    {
        if (hintArrow)
        {
            if (Persistent.self.hintArrowEnabled)
                SetState(true);
            else
                SetState(false);
        }
		if (autoTakeoff)
		{
            if (Persistent.self.autoTakeoffEnabled)
                SetState(true);
            else
                SetState(false);
		}
    }

    public void SwitchState()
    {
        // Only a value of exactly 1 counts as on; any other slider position shows the off label.
        isOn = Slider.value == 1;
        OnState.gameObject.SetActive(isOn);
        OffState.gameObject.SetActive(!isOn);

        if (autoTakeoff)
            Persistent.self.AskDialogOptionSelected(askDialogType.ASSISTED_AUTOPILOT, isOn);
        if (hintArrow)
            Persistent.self.AskDialogOptionSelected(1, isOn);
    }

    private void SetState(bool state)
    {
        Slider.value = state ? 1 : 0;
        OnState.gameObject.SetActive(state);
        OffState.gameObject.SetActive(!state);
    }
}
