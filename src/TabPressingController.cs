using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TabPressingController : MonoBehaviour
{
    private const float TIME_BETWEEN_CURSOR_SWITCHES_ON_TAB_HELD = 0.03f;
    /// <summary>
    /// Created in Awake so OnEnable, which runs after Awake, can always subscribe to its actions.
    /// </summary>
    private UserInputControll user_input_controll;

    [SerializeField] private List<TMP_InputField> input_fields_list;
    [SerializeField] private TMP_InputField currently_selected_unput_field;

    private void Awake()
    {
        // Setting up the class with inputs
        user_input_controll = new UserInputControll();
        // Replaces any list set in the Inspector, so the fields come only from
        // OnShowingSomethingWithInputFields.
        input_fields_list = new List<TMP_InputField>();
    }

    private void OnEnable()
    {
        // Enabling the users inputs
        user_input_controll.Enable();
        // Subscribed after Enable and removed after Disable in OnDisable, keeping the handlers
        // paired with the action lifetime.
        user_input_controll.InputUI.PressTab.performed += OnTabPressed;
        user_input_controll.InputUI.HoldTab.performed += OnTabHeld;
        user_input_controll.InputUI.HoldTab.canceled += OnTabHeldCancel;

        // Subscribing to the global event triggered by UI window manager
        GlobalEvents.OnShowingSomethingWithInputFields += SetListOfInputFields;
    }

    private void OnDisable()
    {
        // Disabling the users inputs
        user_input_controll.Disable();
        user_input_controll.InputUI.PressTab.performed -= OnTabPressed;
        user_input_controll.InputUI.HoldTab.performed -= OnTabHeld;
        user_input_controll.InputUI.HoldTab.canceled -= OnTabHeldCancel;

        // Unsubscribing to the global event triggered by UI window manager
        GlobalEvents.OnShowingSomethingWithInputFields -= SetListOfInputFields;
    }


    // Called on input from users "TabPress"
    private void OnTabPressed(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        SwitchCursorToTheNextWindow();
    }

    // Called on input from users "TabHeld"
    private void OnTabHeld(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        // Repeats every 0.03 s from now until the hold is canceled; a second performed event
        // without a cancel adds another repeat.
        InvokeRepeating("SwitchCursorToTheNextWindow", 0f, TIME_BETWEEN_CURSOR_SWITCHES_ON_TAB_HELD); // Repeat the method every few seconds
    }

    // Called on cancaletion of the action "TabHold"
    private void OnTabHeldCancel(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        CancelInvoke("SwitchCursorToTheNextWindow"); // Cancel the repeating invocation
    }

    /// <summary>
    /// Does nothing unless the field recorded by SetCurrentInputField still has focus and a window
    /// has listed its fields.
    /// </summary>
    private void SwitchCursorToTheNextWindow()
    {
        // If inputfield is selected and it's focused, and there is a field to move to
        if (currently_selected_unput_field != null && currently_selected_unput_field.isFocused && input_fields_list.Count > 0)
        {
            // If the current field is not in the list, IndexOf gives -1 and the first field is
            // selected; with 3 fields, index 2 wraps to 0.
            int index = input_fields_list.IndexOf(currently_selected_unput_field);
            index = (index + 1) == input_fields_list.Count ? 0 : index + 1;  
            input_fields_list[index].Select();
        }
    }

    // Method called by other classes using OnfocusEvents
    public void SetCurrentInputField(TMP_InputField setted)
    {
        // Setting up the current input field
        currently_selected_unput_field = setted;
    }

    // Method called and subscribed to global event fired on showing new window 
    private void SetListOfInputFields(object sender, GlobalEvents.InputFieldsList e)
    {
        // Copies the items, so later changes to the sender's list do not affect this one.
        input_fields_list.Clear();
        foreach(TMP_InputField field in e.list_of_input_fields)
        {
            input_fields_list.Add(field);
        }        
    }
}
