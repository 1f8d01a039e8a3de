/*
 * Copies the inspector's recolor settings onto every material of the object's Renderer, once when
 * Start calls ApplySettings. Each material gets the RECOLOR_HUE keyword plus amount, tint, hue,
 * saturation and lightness values, and the animated option scales the amount by a pulsing sine.
 */
using UnityEngine;

public class ChangeMaterialHueSaturation : MonoBehaviour {


	[Range(0f, 1f)][SerializeField]
	float _Amount;


	[Range(-1f, 1f)][SerializeField]
	float _TintRed;


	[Range(-1f, 1f)][SerializeField]
	float _TintGreen;


	[Range(-1f, 1f)][SerializeField]
	float _TintBlue;


	[Range(-180f, 180f)][SerializeField]
	float _Hue;


	[Range(0f, 1f)][SerializeField]
	float _Saturation = .5f;


	[Range(0f, 8f)][SerializeField]
	float _Lightness = 1f;


	[SerializeField]
	bool _IsAnimated;


		Material[] materials, originalMaterials;

	//This script applies all the settings when the game starts
	public void Start () 
	{
		ApplySettings ();
	}

	//Apply all the material recolor settings
	public void ApplySettings ()
	{
		Renderer renderer = GetComponent (typeof(Renderer)) as Renderer;
		originalMaterials = renderer.sharedMaterials;
		// Reading materials gives per-renderer instances, so these edits leave the shared material
		// assets unchanged.
		materials = renderer.materials;

		for (int i = 0; i < materials.Length; i++) 
		{
			float _usedAmount=0;
			if (_IsAnimated)
			{
				// Keeps the amount between zero and _Amount, repeating about every 0.63 s; for
				// example, 0.8 with a sine of 0.5 gives 0.4.
				_usedAmount = (_Amount * Mathf.Abs (Mathf.Sin (Time.time * 5)));
			}
			else
			{
				_usedAmount = _Amount;
			}

			materials [i].EnableKeyword ("RECOLOR_HUE");
			materials [i].SetFloat ("_Amount", _usedAmount);
			// Tint channels may be negative, and alpha is fixed at 1.
			materials [i].SetColor ("_Color", new Color (_TintRed, _TintGreen, _TintBlue, 1f));
			materials [i].SetFloat ("_Hue", _Hue);
			materials [i].SetFloat ("_Saturation", _Saturation);
			materials [i].SetFloat ("_Lightness", _Lightness);

		}
		renderer.materials = materials;
	}


	public void Revert () 
	{


	}

}
