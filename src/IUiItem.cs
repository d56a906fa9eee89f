 /// <summary>
/// Support for on select, on deselect and on click
/// </summary>
public interface IUiItem {


    /// <summary>
    /// The caller decides when select, deselect and click are raised.
    /// </summary>
    void OnSelect();
    void OnDeselect();
    void OnClick();
}
