/*
 * Holds one Strings instance and exposes it through a property that raises PropertyChanged, so
 * bindings can read the strings and be told to refresh.
 */
using System.ComponentModel;
using System.Windows.Resources;
using System.Windows.Controls;
using System.Windows;
using WiSeVNCplatform;

namespace WiSeVNC.Manager.Helpers
{
    public sealed class StringsHelper : INotifyPropertyChanged
    {
        public StringsHelper()
        {
        }

        public Strings Strings
        {
            get { return _myStrings; }
            // The assigned value is discarded. Setting only raises the change notification, so
            // bindings re-read the same instance.
            set { OnChanged("Strings"); }
        }

        private Strings _myStrings = new Strings();

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }

}
