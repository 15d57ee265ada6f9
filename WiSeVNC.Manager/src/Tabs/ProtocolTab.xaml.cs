/*
 * Code-behind for the protocol tab. Its two handlers do the same thing: whenever a ListView
 * reports a selection, they scroll the selected item into view.
 */
namespace WiSeVNC.Manager.Tabs
{
    using System.Net.Cache;
    using System.Windows;
    using System.Windows.Controls;

    using IO = System.IO;
    using Text = System.Text;

    /// <summary>
    /// Interaction logic for ProtocolTab.xaml
    /// </summary>
    internal partial class ProtocolTab
    {

        public ProtocolTab()
        {
            this.InitializeComponent();
        }

        // Insert code required on object creation below this point.

        void Selected(object sender, RoutedEventArgs e)
        {
            ListView list = sender as ListView;
            // Returns early when the sender is not a ListView or nothing is selected, such as
            // after the selection is cleared.
            if (list == null || list.SelectedItem == null) return;
            list.ScrollIntoView(list.SelectedItem);
        }

        void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView list = sender as ListView;
            if (list == null || list.SelectedItem == null) return;
            list.ScrollIntoView(list.SelectedItem);
        }
    }
}
