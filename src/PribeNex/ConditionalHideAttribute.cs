using UnityEngine;

namespace PribeNex
{
    /// <summary>
    /// Inspector only: hides the field unless the named bool field is set.
    /// </summary>
    public class ConditionalHideAttribute : PropertyAttribute
    {
        public ConditionalHideAttribute(string conditionalSourceField)
        {
        }
    }
}
