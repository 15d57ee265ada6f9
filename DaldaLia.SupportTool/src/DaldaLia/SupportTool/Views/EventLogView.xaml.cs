/*
 * Code-behind for a list view whose fourth grid column stretches to fill whatever width the first
 * three columns and the vertical scrollbar leave over.
 */
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.SupportTool.Views
{
    /// <summary>
    /// EventLogView.xaml code-behind (internal)
    /// </summary>
    internal sealed partial class EventLogView : System.Windows.Controls.UserControl
    {
        public EventLogView()
        {
            InitializeComponent();
        }

        private void RequestList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var lv = sender as ListView;
            if (lv == null) return;
            var gv = lv.View as GridView;
            if (gv == null) return;

            // The scrollbar width is reserved even when no scrollbar shows, so the stretched
            // column fits once one appears; e.g. 600 wide with columns 100, 150, 80 and a 17
            // scrollbar leaves 253.
            var fixedWidth = gv.Columns[0].Width + gv.Columns[1].Width + gv.Columns[2].Width +
            SystemParameters.VerticalScrollBarWidth;
            var remaining = e.NewSize.Width - fixedWidth;
            // When the fixed columns overflow, the fourth column keeps its previous width.
            if (remaining >= 0)
            {
                gv.Columns[3].Width = remaining;
            }
        }
    }
}
