/*
 * Exposes one Properties.Strings object through a property that WPF data binding can watch, and
 * raises PropertyChanged each time that property's setter runs. Subscribers live in a private
 * delegate field that is updated by lock-free compare-and-swap loops. OnPropertyChanged reads that
 * field and notifies every subscriber with the property name "Strings".
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace WiSeVNC.Library.Helpers
{
    [SuppressMessage("Microsoft.Performance", "CA1812", Justification="Instantiated by ObjectDataProvider in a resource declared in a WPF Window xaml file.")]
    [SuppressMessage("Microsoft.Design", "CA1044", Justification = "[Internal] C# virtual properties bug; see FxCop documentation.")]
    public sealed class StringsHelper : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Created together with the helper; the getter hands out this same object on every call.
        /// </summary>
        private Properties.Strings strings = new Properties.Strings();

        public StringsHelper()
        {
        }

        public Properties.Strings Strings
        {
            get
            {
                return strings;
            }
            // Assigning raises a change notification named "Strings", so bound targets read the
            // getter again.
            set    
            {
                OnPropertyChanged("Strings");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062", Justification = "Assuming property changed event handler is never null.")]
            add
            {
                PropertyChangedEventHandler original;
                // Retry loop: build a combined delegate from a snapshot and publish it only if the
                // field still holds that snapshot. If another thread changed the field in between,
                // CompareExchange returns the newer value and the loop rebuilds from it, so
                // concurrent subscriptions are not lost.
                PropertyChangedEventHandler current = this.propertyChanged;
                do
                {
                    original = current;
                    PropertyChangedEventHandler changed = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, changed, original);
                }
                while (current != original);
            }
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062", Justification = "Assuming property changed event handler is never null.")]
            remove
            {
                PropertyChangedEventHandler original;
                // Same compare-and-swap loop as add, but with Delegate.Remove. Removing a handler
                // that was never added leaves the list unchanged, so the first exchange succeeds.
                PropertyChangedEventHandler current = this.propertyChanged;
                do
                {
                    original = current;
                    PropertyChangedEventHandler changed = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, changed, original);
                }
                while (current != original);
            }
        }

        private void OnPropertyChanged(String propertyName)
        {
            // With no subscribers the field is null and raising the event does nothing.
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
