using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MUI
{
    /// <summary>
    /// Shows one panel of its list at a time.
    /// </summary>
    public class MController<T> : MonoBehaviour
    {
        public List<MView<T>> panels = new List<MView<T>>();
        public MView<T> currentPanel;

        /// <summary>
        /// Every panel starts hidden; the first SwitchPanel opens one.
        /// </summary>
        public virtual void Awake()
        {
            panels.ForEach(o => o.gameObject.SetActive(false));
        }

        /// <summary>
        /// Hides the open panel and shows the one of this type. Switching to the open panel does
        /// nothing.
        /// </summary>
        public virtual void SwitchPanel(T panelToOpen)
        {
            MView<T> next = panels.SingleOrDefault(o => EqualityComparer<T>.Default.Equals(o.Type, panelToOpen));
            if (next == currentPanel)
            {
                return;
            }
            if (currentPanel != null)
            {
                currentPanel.Hide();
            }
            currentPanel = next;
            if (currentPanel != null)
            {
                currentPanel.Show();
            }
        }
    }
}
