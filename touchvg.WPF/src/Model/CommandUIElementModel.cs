/*
 * Holds one command option as WPF dependency properties: a checked flag and a string argument,
 * plus a plain ActionOption value. A callback passed to the constructor is invoked with this
 * instance whenever the IsChecked property changes.
 */
using System;
using System.Windows;

namespace touchvg.WPF.Model
{
    /// <summary>
    ///  CommandUIElementModel is MVVM Model layer, that expose the attached radio 
    /// can update the checked status signle 
    /// </summary>
    class CommandUIElementModel : DependencyObject
    {
        /// <summary>
        /// UIElement Check Chang Event Handler
        /// </summary>
        /// <param name="sender"></param>
        public delegate void IsCheckedChangedHandler(CommandUIElementModel sender);

        /// <summary>
        /// Set only by the full constructor, so an instance built with the parameterless
        /// constructor never reports check changes.
        /// </summary>
        private IsCheckedChangedHandler _checkedChanged;
        
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(CommandUIElementModel),
            new UIPropertyMetadata(false));
        public static readonly DependencyProperty CommandArgProperty =
            DependencyProperty.Register("CommandArg", typeof(string), typeof(CommandUIElementModel),
            new UIPropertyMetadata(""));

        public touchvg.WPF.Common.UIActionOptions ActionOption { get; set; }

        public CommandUIElementModel() { }

        public CommandUIElementModel(string commandArg , bool isChecked, IsCheckedChangedHandler checkedChanged) : this(commandArg , isChecked, checkedChanged, touchvg.WPF.Common.UIActionOptions.CoreGeometryCommand) { }

        public CommandUIElementModel(string commandArg, bool isChecked, IsCheckedChangedHandler checkedChanged, touchvg.WPF.Common.UIActionOptions actionOption) 
        {
            // The callback is stored first so that assigning IsChecked below can already invoke
            // it. CommandArg is set before IsChecked, so the callback sees the argument, but
            // ActionOption is still at its default then. Passing false raises nothing, because the
            // effective value stays at the registered default of false.
            this._checkedChanged = checkedChanged;
            this.CommandArg = commandArg;
            this.IsChecked = isChecked;
            this.ActionOption = actionOption;
        }

        public Boolean IsChecked
        {
            get { return (Boolean)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }

        public String CommandArg
        {
            get { return (String)this.GetValue(CommandArgProperty); }
            set { this.SetValue(CommandArgProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // OnPropertyChanged runs for every dependency property, CommandArg included, so this
            // filter keeps the callback to IsChecked changes only.
            if (e.Property == CommandUIElementModel.IsCheckedProperty && this._checkedChanged != null)
            {
                this._checkedChanged(this);
            }
        }
        
    }
}
