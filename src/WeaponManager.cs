/*
 * Shows one weapon from weaponsItems at a time, starting with the first. ShowPrev and ShowNext
 * step the index by one, hiding the old item and showing the new one, and stop at the ends without
 * wrapping.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour
{
	public List<GameObject> weaponsItems;

	private int m_CurrentItemIndex;

	private void Start()
	{
		if (weaponsItems != null && weaponsItems.Count > 0)
		{
			foreach (GameObject g in weaponsItems)
			{
				g.SetActive(false);
			}

			weaponsItems[0].SetActive(true);
		}
		else
		{
			Debug.Log("weapons null");
		}

	}

	public void ShowPrev()
	{
		if (m_CurrentItemIndex > 0)
		{
			weaponsItems[m_CurrentItemIndex].SetActive(false);
			m_CurrentItemIndex--;
			weaponsItems[m_CurrentItemIndex].SetActive(true);
		}
	}

	public void ShowNext()
	{
		// With three items the last index is 2, so ShowNext there does nothing.
		if (m_CurrentItemIndex < weaponsItems.Count - 1)
		{
			weaponsItems[m_CurrentItemIndex].SetActive(false);
			m_CurrentItemIndex++;
			weaponsItems[m_CurrentItemIndex].SetActive(true);
		}
	}
}
