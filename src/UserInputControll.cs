using UnityEngine.InputSystem;

/// <summary>
/// Written plainly in place of the class that the Input System generates from the actions asset, with
/// only the "InputUI" map that TabPressingController uses.
/// </summary>
public class UserInputControll
{
    public InputUIActions InputUI = new InputUIActions();

    public class InputUIActions
    {
        // Tab pressed once
        public InputAction PressTab = new InputAction("PressTab", binding: "<Keyboard>/tab", interactions: "press");

        // Tab held down
        public InputAction HoldTab = new InputAction("HoldTab", binding: "<Keyboard>/tab", interactions: "hold");
    }

    public void Enable()
    {
        InputUI.PressTab.Enable();
        InputUI.HoldTab.Enable();
    }

    public void Disable()
    {
        InputUI.PressTab.Disable();
        InputUI.HoldTab.Disable();
    }
}
