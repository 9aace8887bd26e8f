using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using touchvg.WPF.Common;
using touchvg.WPF.Model;

namespace touchvg.WPF.ViewModel
{
    /// <summary>
    /// View model behind the control's root element. Once the owner's template is applied it starts
    /// the pen pop-up and the command items, and hands their events to the view helper and to
    /// OnActionHandler.
    /// </summary>
    internal class TouchvgWPFViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// First argument: the UIActionOptions name; second: the command.
        /// </summary>
        public event Action<string, string> OnActionHandler;

        private WPFTouchvg _owner;
        private PopPartPenViewModel _penViewModel;
        private WPFTouchvgTypeOptions _TypeOption = WPFTouchvgTypeOptions.Endorse;
        private List<CommandUIElementModel> _GeometryCommands;
        private CommandUIElementModel _CloseCommand;

        public TouchvgWPFViewModel(WPFTouchvg owner)
        {
            _owner = owner;
            _GeometryCommands = new List<CommandUIElementModel>();
            foreach (string command in new string[] { "splines", "line", "rect", "ellipse", "select", "erase" })
            {
                _GeometryCommands.Add(new CommandUIElementModel(command, false, CommandChecked));
            }
            _CloseCommand = new CommandUIElementModel("winclose", false, CommandChecked, UIActionOptions.UICommand);
            _owner.OnApplyTemplateHandler += owner_OnApplyTemplateHandler;
        }

        void owner_OnApplyTemplateHandler()
        {
            _penViewModel = new PopPartPenViewModel();
            _penViewModel.OnApplyTemplate(_owner._PART_PENBRUSH);
            // The pop-up takes its view model once loaded: until then it is laid out visible, so the
            // preview box has its size when the preview line is first placed (children load after it).
            _owner._PART_PENBRUSH.Loaded += (sender, e) => _owner._PART_PENBRUSH.DataContext = _penViewModel;
            _penViewModel.OnStyleChangedHandler += (style) => _owner._viewHelper.LineStyle = style;
            _penViewModel.OnColorChangedHandler += (color) => _owner._viewHelper.LineColor = color;
            _penViewModel.OnAlphaChangedHandler += (alpha) => _owner._viewHelper.LineAlpha = (int)alpha;
            _penViewModel.OnWidthChangedHandler += (width) => _owner._viewHelper.LineWidth = (float)width;
            _penViewModel.OnAlphaBeginChangedHandler += () => _owner._viewHelper.ContextEditing = true;
            _penViewModel.OnAlphaEndChangedHandler += () => _owner._viewHelper.ContextEditing = false;
            _penViewModel.OnWidthBeginChangedHandler += () => _owner._viewHelper.ContextEditing = true;
            _penViewModel.OnWidthEndChangedHandler += () => _owner._viewHelper.ContextEditing = false;

            // The sliders report only once loaded, so the first alpha and width go to the helper here.
            _penViewModel.SetPen(0, Colors.Black, 1f, 2d);
            _owner._viewHelper.LineAlpha = 255;
            _owner._viewHelper.LineWidth = 2f;
            _GeometryCommands[0].IsChecked = true;

            _owner._BtnPopPenPanel.Checked += (sender, e) => _penViewModel.Show((UIElement)_owner._PART_PENBRUSH.Parent, _owner._PART_PENBRUSH, _owner._BtnPopPenPanel);
            _owner._BtnPopPenPanel.Unchecked += (sender, e) => _penViewModel.Hide();
            _owner._BtnPopGeometryPanel.Checked += (sender, e) => _owner._PART_GEOMETRIES.Visibility = Visibility.Visible;
            _owner._BtnPopGeometryPanel.Unchecked += (sender, e) => _owner._PART_GEOMETRIES.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Acts only on the item that became checked: a geometry command unchecks the others and goes
        /// to the view helper, and every command is reported through OnActionHandler.
        /// </summary>
        void CommandChecked(CommandUIElementModel sender)
        {
            if (!sender.IsChecked)
                return;
            if (sender.ActionOption == UIActionOptions.CoreGeometryCommand)
            {
                foreach (CommandUIElementModel item in _GeometryCommands)
                {
                    if (item != sender)
                        item.IsChecked = false;
                }
                _owner._viewHelper.Command = sender.CommandArg;
                _owner._BtnPopGeometryPanel.IsChecked = false;
            }
            else
            {
                // A UI command is a button: it is released at once so it can be pressed again.
                sender.IsChecked = false;
            }
            if (OnActionHandler != null)
                OnActionHandler(sender.ActionOption.ToString(), sender.CommandArg);
        }

        #region properies

        public WPFTouchvgTypeOptions TypeOption
        {
            get { return _TypeOption; }
            set
            {
                _TypeOption = value;
                PropertyChange("TypeOption");
            }
        }

        /// <summary>
        /// The drawing commands of the geometry panel
        /// </summary>
        public List<CommandUIElementModel> GeometryCommands
        {
            get { return _GeometryCommands; }
        }

        /// <summary>
        /// The close button's command
        /// </summary>
        public CommandUIElementModel CloseCommand
        {
            get { return _CloseCommand; }
        }

        #endregion

        #region Private Methods
        private void PropertyChange(string propertyName)
        {
            if (null != PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
