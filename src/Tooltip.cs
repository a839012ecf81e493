/*
 * Shows the given text in its label and destroys itself once hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour {

	public Text label;

	public void Init(string text){
		label.text = text;
	}

	public void OnHidded(){
		Destroy (gameObject);
	}
}
