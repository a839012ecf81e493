/*
 * Shows or hides one subcategory's content and toggles its tab button, which stays disabled while
 * its content is shown. The Button is looked up on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewSubCategory : MonoBehaviour {

    public string id;
    public GameObject content;
    Button _button;

    public void Show() {
        if(_button == null) {
            _button = GetComponent<Button>();
        }
        _button.interactable = false;
        _button.GetComponent<Animator>().Play("Disabled", 0, 0f);
        content.SetActive(true);
    }

    public void Hide() {
        if(_button == null) {
            _button = GetComponent<Button>();
        }
        _button.interactable = true;
        content.SetActive(false);
    }
}
