/*
 * Clicking the arrow runs the base click behaviour, then pages the weapon manager forward or back,
 * and does nothing more when no manager is assigned.
 */
using UnityEngine;

public class ArrowItem : UiBaseItem
{
    public bool isRightArrow = false;
    public WeaponManager weaponUiManager;

    public override void OnClick()
    {
        base.OnClick();

        if (weaponUiManager)
        {
            if (isRightArrow)
            {
                weaponUiManager.ShowNext();
            }
            else
            {
                weaponUiManager.ShowPrev();
            }
        }
    }
}
