using System.Collections.Generic;
using TMPro;
using UnityEngine;

public static class GlobalEvents
{
    /// <summary>
    /// One shared object is passed as sender for every event; handlers here ignore it.
    /// </summary>
    private static GameObject sender;

    // Class holding a list of input fields
    // This is used in calling a delegate about switching windows, because it needs a little more data to be given with it and as I can't pass multiple arguments I'm making this
    public class InputFieldsList : System.EventArgs
    {
        public List<TMP_InputField> list_of_input_fields;
        /// <summary>
        /// The list is kept by reference, so receivers that need their own copy must copy it, as
        /// TabPressingController does.
        /// </summary>
        public InputFieldsList(List<TMP_InputField> given_list)
        {
            this.list_of_input_fields = given_list;
        }
    }

    // Event fired when any window (current available a popup window) is opened
    public static event System.EventHandler OnAnyWindowOpenedEvent;

    // Event fired when any window (current available a popup window) is closed
    public static event System.EventHandler OnAnyWindowClosedEvent;

    // Event fired when showing generated teams
    public static event System.EventHandler OnShowingGeneratedTeams;

    // Event fired when something is being opened or closed with input fields
    public static event System.EventHandler<InputFieldsList> OnShowingSomethingWithInputFields;

    // Static constructor to initialize the sender GameObject
    static GlobalEvents()
    {
        // Create a new GameObject as sender (needed when usung events)
        sender = new GameObject();
        // The static constructor creates this object on first use of GlobalEvents, so a named
        // GameObject appears in whichever scene is loaded then.
        sender.name = "GlobalEvents";
    }

    //
    // Below are methods for calling events
    //

    public static void FireOnAnyWindowOpenedEvent()
    {
        // The null check covers the case with no subscribers; each Fire method is a no-op then.
        OnAnyWindowOpenedEvent?.Invoke(sender, System.EventArgs.Empty);
    }

    public static void FireOnAnyWindowClosedEvent()
    {
        OnAnyWindowClosedEvent?.Invoke(sender, System.EventArgs.Empty);
    }

    public static void FireOnShowingGeneratedTeams()
    {
        OnShowingGeneratedTeams?.Invoke(sender, System.EventArgs.Empty);
    }   

    public static void FireOnShowingSomethingWithInputFields(GlobalEvents.InputFieldsList event_args)
    {
        OnShowingSomethingWithInputFields?.Invoke(sender, event_args);
    }
}
