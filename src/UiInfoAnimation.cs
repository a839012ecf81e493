/*
 * Init sets the icon, enables the object and restarts the Start animation; OnDone hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiInfoAnimation : MonoBehaviour 
{
	public Animator anim;
	public Image icon;

	public void Init(Sprite sprite){
		icon.sprite = sprite;

		gameObject.SetActive(true);
		anim.Play("Start",0,0);
	}

	public void OnDone(){
		gameObject.SetActive(false);
	}
}
