/*
 * Exposes a single AppResources instance to views as the bindable Strings property. The instance
 * is created along with the helper and is never replaced. Assigning to Strings only raises
 * PropertyChanged, which makes every binding on Strings read the same instance again.
 */
using System.ComponentModel;

namespace DaldaLia.SupportTool.Helpers {
    public sealed class StringsHelper : INotifyPropertyChanged {
        #region Private Members

        private PropertyChangedEventHandler EventPropertyChanged;
        /// <summary>
        /// This is the only resource object that Strings ever hands out; the setter never
        /// overwrites it.
        /// </summary>
        private AppResources strings = new AppResources();

        #endregion

        #region Construtores

        public StringsHelper() {
        }

        #endregion

        #region Propriedades

        public AppResources Strings {
            // The assigned value is discarded; the assignment only raises PropertyChanged for
            // Strings.
            set { OnPropertyChanged("Strings"); }
            get { return strings; }
        }

        #endregion

        #region INotifyProperty Members

        /// <summary>
        /// Handlers are added and removed with a compare-and-swap loop that retries until no other
        /// thread has changed the list in between.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                PropertyChangedEventHandler handler = this.EventPropertyChanged;
                PropertyChangedEventHandler handlerTemp1;
                do {
                    handlerTemp1 = handler;
                    PropertyChangedEventHandler handlerTemp2 = ((PropertyChangedEventHandler)(System.Delegate.Combine(handlerTemp1, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.EventPropertyChanged, handlerTemp2, handlerTemp1);
                }
                while ((handler != handlerTemp1));
            }
            remove {
                PropertyChangedEventHandler handler = this.EventPropertyChanged;
                PropertyChangedEventHandler handlerTemp1;
                do {
                    handlerTemp1 = handler;
                    PropertyChangedEventHandler handlerTemp2 = ((PropertyChangedEventHandler)(System.Delegate.Remove(handlerTemp1, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.EventPropertyChanged, handlerTemp2, handlerTemp1);
                }
                while ((handler != handlerTemp1));
            }
        }

        private void OnPropertyChanged(string oProperty) {
            if ((EventPropertyChanged != null)) {
                EventPropertyChanged(this, new PropertyChangedEventArgs(oProperty));
            }
        }

        #endregion
    }
}
