using UnityEngine;

/// <summary>
/// Esse script é realizado mudanças, para que não fique atualizando essa lens flare na Cena de menu(AdsMainScene), realiza algumas alterações.
/// </summary>
public class LensFlareUpdaterMenu : LensFlareUpdater
{
    #region Methods Unity
    /// <summary>
    /// Sets the brightness at once instead of the parent's start at 0.
    /// </summary>
    public override void Start()
    {
        base.Start();
        _LensFlare.brightness = brightnnes;
    }

    /// <summary>
    /// Left empty so enabling does not zero the brightness or register again.
    /// </summary>
    protected override void OnEnable()
    {
        //inibi o function do pai
    }
    #endregion
}
