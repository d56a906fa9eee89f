/*
 * Each time the object is enabled, it puts the next entry of TooltipData into the Text component
 * on the same object. Entries are taken in order, and after the last one it starts again from the
 * first. If there are no entries or no Text component, it only logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipController : MonoBehaviour
{
    public string[] TooltipData;
    private int _TooltipCounter;
    private Text _Text;

    // Use this for initialization
    void Awake()
    {
        _Text = GetComponent<Text>();
    }

    void OnEnable()
    {
        ShowTooltip();
    }
    public void ShowTooltip()
    {
        if (TooltipData == null || TooltipData.Length == 0 || _Text == null)
        {
            Debug.Log("No tooltip attached");
            return;
        }
        _Text.text = TooltipData[_TooltipCounter];
        RefreshCounter();
    }

    public void RefreshCounter()
    {
        // With three entries the counter steps 0, 1, 2, then back to 0.
        if (_TooltipCounter < TooltipData.Length - 1)
        {
            _TooltipCounter++;
        }else if(_TooltipCounter == TooltipData.Length - 1)
        {
            _TooltipCounter = 0;
        }

    }
}
