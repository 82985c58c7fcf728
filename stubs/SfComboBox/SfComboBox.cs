// Stand-in for Syncfusion.SfComboBox.XForms, which is not served here. Only the members
// TelvoRio's pages use: a pick sets SelectedItem, which makes SelectedValue the item's
// SelectedValuePath member (the item itself without a path); each change of SelectedValue
// raises SelectionChanged.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SfComboBox : View
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox));

        object selectedItem;
        object selectedValue;

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public string DisplayMemberPath { get; set; }
        public string SelectedValuePath { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                SelectedValue = value == null || SelectedValuePath == null ? value : value.GetType().GetProperty(SelectedValuePath).GetValue(value);
            }
        }

        public object SelectedValue
        {
            get { return selectedValue; }
            set
            {
                if (Equals(selectedValue, value))
                    return;
                selectedValue = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
