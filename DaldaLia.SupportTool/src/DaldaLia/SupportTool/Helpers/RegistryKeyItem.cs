/*
 * Represents one node of a registry tree shown in a WPF TreeView. Name is the displayed text, Type
 * picks the icon through RegistryKeyIconConverter, and Items holds child nodes of the same class,
 * so nodes nest to any depth. IsSelected and IsExpanded carry the view's selection and expansion
 * state, and they notify only when the value actually changes. Name and Type raise no
 * notification, so set them before the node is shown for bindings to pick them up.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DaldaLia.SupportTool.Helpers {
    internal sealed class RegistryKeyItem : INotifyPropertyChanged {
        #region Private Properties

        private bool isExpanded;
        private bool isSelected;
        private RegistryKeyType keyType;
        private string name;
        /// <summary>
        /// Created once and exposed without a setter, so a bound view keeps watching the same
        /// collection. Children are added or removed through it, and ObservableCollection tells the
        /// tree about each change.
        /// </summary>
        private readonly ObservableCollection<RegistryKeyItem> items = new ObservableCollection<RegistryKeyItem>();
        #endregion

        #region Event

        private PropertyChangedEventHandler EventPropertyChanged;

        #endregion

        #region Construtores

        /// <summary>
        /// Everything starts at its default: not selected, not expanded, Type holding the
        /// RegistryKeyType value 0, and Name null.
        /// </summary>
        public RegistryKeyItem(WorkspaceViewModel oOwner) { }

        #endregion

        #region Métodos

        /// <summary>
        /// Gives the node name wherever the item is shown as text without a template; it is null
        /// while Name is unset.
        /// </summary>
        public override string ToString() {
            return Name;
        }

        #endregion

        #region Propriedades

        public RegistryKeyType Type {
            get {
                return keyType;
            }
            set {
                keyType = value;
            }
        }

        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        public ObservableCollection<RegistryKeyItem> Items { get { return items; } }

        public bool IsSelected {
            get {
                return isSelected;
            }
            set {
                // Skipping equal values keeps two-way TreeView bindings from raising
                // PropertyChanged again for a value they just wrote.
                if ((isSelected != value)) {
                    isSelected = value;
                    RegistryKeyItemPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsExpanded {
            get {
                return isExpanded;
            }
            set {
                if ((isExpanded != value)) {
                    isExpanded = value;
                    RegistryKeyItemPropertyChanged("IsExpanded");
                }
            }
        }

        #endregion

        #region INotifyProperty Members

        /// <summary>
        /// Uses the same compare-and-swap loop as EventLogItem: the swap succeeds only when the
        /// field still holds the handler list that was read, and otherwise it retries.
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

        private void RegistryKeyItemPropertyChanged(string oProperty) {
            if ((EventPropertyChanged != null)) {
                EventPropertyChanged(this, new PropertyChangedEventArgs(oProperty));
            }
        }

        #endregion
    }
}
