/*
 * Holds a graph item's model and its parent graph view-model, and lets subclasses raise
 * PropertyChanged by name so bound views refresh.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Model.ComponentModel;

namespace Service
{
	public class StatGraphItemVMBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName)
		{
			// Reading the handler into a local once keeps another thread's unsubscribe from
			// leaving it null between the check and the call.
			var pc = this.PropertyChanged;
			if (pc != null)
				pc(this, new PropertyChangedEventArgs(propertyName));
		}
		public StatGraphItemModel Item { get; set; }
		public StatGraphVM Parent { get; set; }
	}
}
