using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Extension for the MonoBehaviours class
/// </summary>
public static class MonoBehaviourExtensions
{
    #region Public methods

    /// <summary>
    /// Start coroutine with a few seconds delay
    /// </summary>
    /// <param name="mb">the monobehaviour that called the function</param>
    /// <param name="time">time in seconds</param>
    /// <param name="action">action to do after</param>
    /// <param name="boolParameter">the function can be with parameter</param>
    public static void StartCoroutine(this MonoBehaviour mb, float time, Action<bool> action, bool boolParameter)
    {
        // The coroutine runs on mb, so it stops if mb is destroyed or its game object is
        // deactivated before the delay ends.
        mb.StartCoroutine(COR_DoCoroutine(time, action, boolParameter));
    }

    /// <summary>
    /// Start coroutine with a few seconds delay
    /// </summary>
    /// <param name="mb">the monobehaviour that called the function</param>
    /// <param name="time">time in seconds</param>
    /// <param name="action">action to do after</param>
    public static void StartCoroutine(this MonoBehaviour mb, float time, Action action)
    {
        mb.StartCoroutine(COR_DoCoroutine(time, action));
    }

    /// <summary>
    /// Calls a coroutine that waits for some time
    /// </summary>
    /// <param name="time">Time to wait in seconds</param>
    /// <param name="action">the action to call at the end of time</param>
    /// <param name="p">parameter for the function</param>
    /// <returns></returns>
    private static IEnumerator COR_DoCoroutine(float time, Action<bool> action, bool p)
    {
        yield return new WaitForSeconds(time);

        // The bool is captured when the coroutine starts, not when the delay ends.
        action(p);
    }

    /// <summary>
    /// Calls a coroutine that waits for some time
    /// </summary>
    /// <param name="time">Time to wait in seconds</param>
    /// <param name="action">the action to call at the end of time</param>
    /// <returns></returns>
    private static IEnumerator COR_DoCoroutine(float time, Action action)
    {
        // The wait uses scaled time, so a time scale of zero holds the action back indefinitely.
        yield return new WaitForSeconds(time);

        action();
    }

    /// <summary>
    /// Finds the first component found in the game object/parents.
    /// </summary>
    /// <typeparam name="T">The type that needs to be cast</typeparam>
    /// <param name="mb">The monobehaviour that call the function</param>
    /// <returns></returns>
    public static T GetComponentInParents<T>(this MonoBehaviour mb) where T : Component
    {
        //Declare component, default is null
        T component = null;

        // The search starts at the parent, so a component on mb's own game object is never
        // returned.
        GameObject parentObject = mb.gameObject;

        //While no parent is found
        while (parentObject != null && component == null)
        {
            //If the game object has a parent
            if (parentObject.transform.parent)
            {
                //Set the object to the parent game object
                parentObject = parentObject.transform.parent.gameObject;
            }
            else
            {
                //else, hit the roof, and set the object to null, so the while will fail
                parentObject = null;
            }

            //If the current object isn't null
            if (parentObject != null)
            {
                //Try to get the component of the object
                component = parentObject.GetComponent<T>();
            }
        }

        // Null when no ancestor up to the root has a T; the first and nearest match stops the
        // loop.
        return component;
    }

    #endregion
}
