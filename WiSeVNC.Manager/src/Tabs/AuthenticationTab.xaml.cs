/*
 * Code-behind for the authentication tab. It refills a domain drop-down from the current Active
 * Directory forest each time the list opens. It also edits the Windows-authentication SDDL rule on
 * the MainViewModel through a dialog, storing the result only when the dialog is accepted.
 */
#region Using directives

using System;
using System.DirectoryServices.ActiveDirectory;
using System.Windows;
using System.Windows.Input;

#endregion

namespace WiSeVNC.Manager.Tabs
{
    /// <summary>
    /// Interaction logic for AuthenticationTab.xaml
    /// </summary>
    internal partial class AuthenticationTab
    {

        public AuthenticationTab()
        {
            this.InitializeComponent();
        }

        // Insert code required on object creation below this point.

        private void WatermarkComboBox_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so repeated openings do not append the same domains again.
                this.WatermarkComboBox.Items.Clear();

                // Shows a wait cursor while the forest is queried; finally resets it to null,
                // restoring normal cursor handling even on failure.
                Mouse.OverrideCursor = Cursors.Wait;

                // The forest and its domains hold directory connections, so each is disposed.
                using (Forest currentForest = Forest.GetCurrentForest())
                {
                    foreach (Domain domain in currentForest.Domains)
                    {
                        using (domain)
                            this.WatermarkComboBox.Items.Add(domain.Name.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // The innermost exception is logged and swallowed, so the list opens with whatever
                // domains were added before the failure.
                ex = DaldaLia.Windows.Log.FindInnerException(ex);

                DaldaLia.Windows.Log.AuditError(ex);
                DaldaLia.Windows.Log.Error(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void EditSDDLWindows_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel viewmodel = this.DataContext as MainViewModel;
            // Without a MainViewModel as DataContext there is no rule to edit, so the click does
            // nothing.
            if (viewmodel == null) return;

            GroupFrm groupFrm = new GroupFrm(Environment.MachineName, viewmodel.MasterData.SecurityData.AuthWindowsSDDL);
            // ShowDialog returns bool?; only true writes the new rule, so cancelling or closing
            // leaves it unchanged.
            if (groupFrm.ShowDialog(Window.GetWindow(this)) == true)
            {
                viewmodel.MasterData.SecurityData.AuthWindowsSDDL = groupFrm.GetRule();
            }
        }
    }
}
