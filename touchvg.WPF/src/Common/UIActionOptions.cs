namespace touchvg.WPF.Common
{
    /// <summary>
    /// Kind of action a CommandUIElementModel starts; its name is the first argument of
    /// TouchvgWPFViewModel.OnActionHandler.
    /// </summary>
    public enum UIActionOptions
    {
        /// <summary>
        /// A drawing command of the touchvg core (its name goes to the view helper)
        /// </summary>
        CoreGeometryCommand = 0,
        /// <summary>
        /// A command of the control itself, such as "winclose"
        /// </summary>
        UICommand
    }
}
