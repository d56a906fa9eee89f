using UnityEngine;

/// <summary>
/// An extension for the game object class
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// Find child by tag
	/// </summary>
	/// <param name="parent">parent object</param>
	/// <param name="tag">tag to search for</param>
	/// <returns>Game object in the first child found that has the same tag as the input</returns>
	public static GameObject FindGameObjectInChildWithTag(this GameObject parent, string tag)
	{
		Transform t = parent.transform;

		// Only direct children are checked, not grandchildren; the first match in sibling order
		// wins and null is returned when none has the tag.
		foreach (Transform child in t)
		{
			if (child.tag == tag)
			{
				return child.gameObject;
			}
		}

		return null;
	}
}
