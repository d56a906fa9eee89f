using UnityEngine;


/// <summary>
/// Support for objects loading
/// </summary>
public interface ILoading
{
    /// <summary>
    /// Called when an object is intialized before it's called
    /// </summary>
    void OnLoadReset();

    /// <summary>
    /// Called from the start of the scene , call after OnLoadReset
    /// </summary>
    void OnLoad();

}
