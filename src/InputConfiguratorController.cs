/// <summary>
/// The input configurator scene's controller: refreshes the texts of the button bindings, as after a reset.
/// </summary>
public class InputConfiguratorController : Singleton<InputConfiguratorController>
{
    public void RefreshButtonTextsValues()
    {
        foreach (InputTextInitializer buttonText in FindObjectsOfType<InputTextInitializer>())
        {
            buttonText.LoadConfiguredValue();
        }
    }
}
