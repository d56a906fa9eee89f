using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class LutController : MonoBehaviour {


	public Texture2D lut;
	private ColorCorrectionLookup _Ccl;
	public float effectScale = 1.0f;
	// Use this for initialization
	public LutController () {
	}

	public void SetLutTexture(Texture2D newLut){
		// Unity's bool test is false before Start finds the component and after destruction, so
		// conversion is skipped then.
		if (_Ccl && newLut) {
			_Ccl.Convert(newLut, string.Empty);		
		} else {
			Debug.Log("Lut problem!");		
		}
		

	}

	public void EnableLut(){

		if (_Ccl) {
			_Ccl.enabled = true;
		}

	
	}

	public void DisableLut(){

		if (_Ccl) {
			_Ccl.enabled = false;
		}
		
		
	}

	void Start () {
		_Ccl = gameObject.GetComponent<ColorCorrectionLookup>();
		_Ccl.Convert(lut, string.Empty);
		_Ccl.ScaleMultipier = effectScale;//variable for setting power of the effect
		// The table is converted here, but grading stays off until EnableLut is called.
		DisableLut();
	}
	
	// Update is called once per frame
	void Update () {

		if (_Ccl) {
			_Ccl.ScaleMultipier = effectScale; // set the power of the lut effect on global variable updates

		}

	}
}
