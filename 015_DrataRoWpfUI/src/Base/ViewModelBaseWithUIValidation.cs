using System.Collections.Generic;

namespace DrataRo
{
    /// <summary>
    /// View model that keeps the validation errors its view reports (for example a text box whose
    /// binding fails), so commands can stay disabled while any error stands.
    /// </summary>
    public class ViewModelBaseWithUIValidation : ViewModelBase
    {
        /// <summary>
        /// The errors the view currently reports.
        /// </summary>
        protected readonly List<object> _uiErrors = new List<object>();

        /// <summary>
        /// Called by the view when a validation error is added to or removed from one of its
        /// controls.
        /// </summary>
        public void UIValidationErrorChanged(object error, bool added)
        {
            if (added)
            {
                _uiErrors.Add(error);
            }
            else
            {
                _uiErrors.Remove(error);
            }
        }
    }
}
