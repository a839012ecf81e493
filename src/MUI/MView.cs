using UnityEngine;

namespace MUI
{
    /// <summary>
    /// A panel that an MController switches. No animation runs here, so Hide ends in OnHided at
    /// once; isInTransition stays false unless a subclass animates.
    /// </summary>
    public abstract class MView<T> : MonoBehaviour
    {
        public bool isInTransition;

        public abstract T Type { get; }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            OnHided();
        }

        public virtual void OnHided()
        {
            gameObject.SetActive(false);
        }
    }
}
