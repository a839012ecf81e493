/*
 * Forwards a mouse or touch press on this object's collider to the in-game panel's pause handler.
 */
using UnityEngine;

public class CollisionPauseBtn : MonoBehaviour 
{
	public UI_Panel_InGame inGamePanel;

	void OnMouseDown()
	{
		inGamePanel.OnButtonPause();
	}
}
