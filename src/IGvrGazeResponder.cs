using UnityEngine;

/// Interface composed of methods called on gaze-related events.
///
/// Any game object that wishes to receive gaze-related events should implement
/// all the methods in this interface.
public interface IGvrGazeResponder
{
  /// Called when the user begins looking at this object.
  void OnGazeEnter();

  /// Called when the user stops looking at this object.
  void OnGazeExit();

  /// Called when the user triggers this object.
  void OnGazeTrigger();
}
