/*
 * Shows a given name as the label of a shop list separator.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopSeperator : MonoBehaviour 
{
	public Text seperatorLabel;
	
	public void Init(string seperatorName){
		seperatorLabel.text = seperatorName;
	}
}
