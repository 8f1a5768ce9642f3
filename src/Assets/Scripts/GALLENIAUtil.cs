/*
 * Scene-wide helper component that other scripts reach by looking up the object named
 * "GALLENIAUtil" through the static getInstance calls. It runs delayed actions as coroutines on
 * itself and prints messages and HUD text to the log. It also keeps the most recently opened
 * ConfirmationDialog, so isInNavigationMode can tell whether a blocking confirmation is still
 * open. ConfirmationDialog stores a yes and a no callback and runs one of them when answered.
 */
using UnityEngine;
using System;
using System.Collections;

public class GALLENIAUtil : MonoBehaviour
{
    public bool isAmazonVersion;

    /// <summary>
    /// The confirmation last opened, for the screen to answer
    /// </summary>
    public ConfirmationDialog confirmation;

    public static GALLENIAUtil getInstance()
    {
        // Searches by name on every call, with no caching; if no object has that name, Find gives
        // null and the GetComponent call throws NullReferenceException.
        return getInstance<GALLENIAUtil>("GALLENIAUtil");
    }

    public static T getInstance<T>(string name)
    {
        // Gives the first T on the first object with that name, or null when that object has no T.
        return GameObject.Find(name).GetComponent<T>();
    }

    public static PlayerAttackComponent getPlayer()
    {
        return getInstance<PlayerAttackComponent>("Player");
    }

    public static T instantiate<T>() where T : Component, new()
    {
        // The object is named after the type, so instantiate<QuestFB>() makes "QuestFB", which
        // getInstance<QuestFB>("QuestFB") can find later.
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public static bool isInNavigationMode()
    {
        // True when no confirmation was ever opened, the last one was answered, or it never called
        // setBlock(true); only the latest dialog counts.
        ConfirmationDialog dialog = getInstance().confirmation;
        return dialog == null || !dialog.isOpen || !dialog.isBlocking;
    }

    public void doStartCoRoutine(Action action, float seconds)
    {
        // The coroutine belongs to this component, so destroying it first drops the pending
        // action.
        StartCoroutine(doLater(action, seconds));
    }

    private static IEnumerator doLater(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public void displayMessage(string text, bool isError)
    {
        Debug.Log((isError ? "error: " : "message: ") + text);
    }

    public void displayHudTextSystem(string text, GameObject target)
    {
        Debug.Log("hud: " + text);
    }

    public ConfirmationDialog displayConfirmation(string textKey, Action onYes, Action onNo)
    {
        // Replaces the reference without closing the earlier dialog; new dialogs start open and
        // not blocking.
        confirmation = new ConfirmationDialog(textKey, onYes, onNo);
        return confirmation;
    }
}

public class ConfirmationDialog
{
    public readonly string textKey;
    public bool isOpen = true;
    public bool isBlocking;
    private readonly Action onYes;
    private readonly Action onNo;

    public ConfirmationDialog(string textKey, Action onYes, Action onNo)
    {
        this.textKey = textKey;
        this.onYes = onYes;
        this.onNo = onNo;
        Debug.Log("confirm: " + textKey);
    }

    public void setBlock(bool block)
    {
        isBlocking = block;
    }

    public void answer(bool yes)
    {
        // Closed before the callback runs, so a callback that checks isInNavigationMode sees this
        // dialog as answered; a null callback only closes it.
        isOpen = false;
        Action callback = yes ? onYes : onNo;
        if (callback != null)
            callback();
    }
}
