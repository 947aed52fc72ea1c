namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
    /// <summary>
    /// Internal interface for tagging a style part that needs to update the
    /// visual state. During the TextUpdated event, AutoCompleteBox will check
    /// if one of its parts supports this interface, and call the UpdateVisualState
    /// method. This is used to try and make updating visual state appear synchronous
    /// with input.
    /// </summary>
    internal interface IUpdateVisualState
    {
        /// <summary>
        /// Change to the correct visual state for the part. 
        /// </summary>
        /// <param name="useTransitions">True to use transitions when updating the 
        /// visual state, false to snap directly to the new visual state.</param>
        void UpdateVisualState(bool useTransitions);
    }
}
