// Stand-in for the highlighting system's HighlightableObject: nothing is drawn; it keeps the modes
// and colors its callers set (constant, flashing, occluder) as read-only state for the host and tests.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool constantly { get; private set; }
    public bool flashing { get; private set; }
    public bool occluder { get; private set; }
    public Color constantColor { get; private set; } = Color.yellow;
    public Color flashingStartColor { get; private set; }
    public Color flashingEndColor { get; private set; }
    public float flashingFrequency { get; private set; }

    public void ConstantSwitch() { constantly = !constantly; }
    public void ConstantSwitchImmediate() { constantly = !constantly; }
    public void ConstantOnImmediate(Color color) { constantColor = color; constantly = true; }
    public void FlashingOn(Color color1, Color color2, float freq)
    {
        flashingStartColor = color1; flashingEndColor = color2; flashingFrequency = freq; flashing = true;
    }
    // Off ends every highlight mode; the occluder mode stays as it is.
    public void Off() { constantly = false; flashing = false; }
    public void OccluderOn() { occluder = true; }
    public void OccluderSwitch() { occluder = !occluder; }
}
