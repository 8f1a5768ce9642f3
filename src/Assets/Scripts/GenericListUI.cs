/*
 * List screen that fills itself on demand: a caller sets getItems, and the next Update calls it
 * once, passing items.AddRange as the callback that receives the entries. The label and action
 * button are set separately, and pressActionButton runs the stored action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GenericListUI : MonoBehaviour
{
    public delegate void OnGotItems(List<GenericListItem> items);
    public delegate void GetItems(OnGotItems onGotItems, GenericListItem lastItem, GenericListUI genericListUI);

    /// <summary>
    /// Asked for the items on the list's next update
    /// </summary>
    public GetItems getItems;
    public List<GenericListItem> items = new List<GenericListItem>();
    public string label;
    public string actionButtonText;
    private Action action;

    void Update()
    {
        if (getItems != null)
        {
            GetItems ask = getItems;
            // Cleared before the call so the request runs once rather than every frame, and so ask
            // can set a new request for a later frame.
            getItems = null;
            ask(items.AddRange, null, this);
        }
    }

    public void setLabel(string text)
    {
        label = text;
    }

    public void setActionButton(string text, Action action)
    {
        actionButtonText = text;
        this.action = action;
    }

    public void pressActionButton()
    {
        // Throws NullReferenceException if setActionButton was never called.
        action();
    }

    public void closeAndReOpenPreviousUI()
    {
        items.Clear();
    }
}
