/*
 * Keeps at most one subcategory visible, hiding the previous one when another is shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ViewSubCategoryController : MonoBehaviour {

    public string defaultSubcategory;
    public List<ViewSubCategory> subcategories = new List<ViewSubCategory>();
    ViewSubCategory currentSubcategory;

    public void Activate() {
        if(!string.IsNullOrEmpty(defaultSubcategory)) {
            ShowSubcategory(defaultSubcategory);
        }
    }

    public void ShowSubcategory(string id) {
        // The id must match exactly one subcategory, because a missing id leaves instance null and
        // the calls below fail. Asking again for the current subcategory does nothing.
        var instance = subcategories.SingleOrDefault(o => o.id == id);

        if(currentSubcategory != null) {
            if(currentSubcategory.id == instance.id) {
                return;
            }

            currentSubcategory.Hide();
        }

        currentSubcategory = instance;
        instance.Show();
    }

    public void HideAllSubcategories() {
        foreach(var subcategory in subcategories) {
            subcategory.Hide();
        }
        // Clearing the current subcategory lets the next ShowSubcategory show even the same id
        // again.
        currentSubcategory = null;
    }
}
