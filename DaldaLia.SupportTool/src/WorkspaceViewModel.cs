/*
 * Holds the state of a support-tool workspace and runs its three long operations, load, refresh
 * and save, on background workers while keeping the WPF window in step through a dispatcher
 * captured at construction. The constructor reads command-line switches, builds the ordered tab
 * list and, unless the automate switch is given, starts a refresh. Once an operation proceeds it
 * sets its ManualResetEvent flag, walks the tabs in order setting SelectedTab and a ProgressState
 * step before calling each tab, then clears the flag and calls OnCanExecuteChanged on all four
 * commands. Tabs reach the package file through PackageHasPart, WritePart and ReadPart, each
 * opening the file at GetPackagePath afresh. ProgressState sends every property change through the
 * view model's dispatcher so that worker threads can drive the progress bar.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using DaldaLia.Windows;
using System.Windows.Threading;

	sealed partial class WorkspaceViewModel: INotifyPropertyChanged, IDisposable 
    {
        /// <summary>
        /// Follows the dispose pattern: the disposed flag makes a second call do nothing, and the
        /// three events are disposed only when disposing is true, because on the finalizer path
        /// they may already have been finalized themselves.
        /// </summary>
        public void ReleaseHandles(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (loading != null)
                        loading.Dispose();
                    if (refreshing != null)
                        refreshing.Dispose();
                    if (saving != null)
                        saving.Dispose();
                }
                disposed = true;
            } //end if
        } //end ReleaseHandles

        ~WorkspaceViewModel()
        {
            ReleaseHandles(false);
        } //end destructor

        public void Dispose()
        {
            ReleaseHandles(true);
            // Everything the finalizer would release has been handled, so the finalizer is skipped
            // for this instance.
            GC.SuppressFinalize(this);
        } //end Dispose

        public bool PackageHasPart(string pathName)
        {
            // FileMode.Open requires the package file to exist already; a missing file throws
            // instead of returning false.
            using (Package package = Package.Open(GetPackagePath(), FileMode.Open))
            {
                // Only the bare file name becomes the part name, so C:\data\log.txt and
                // D:\other\log.txt both map to the part /log.txt.
                String uriString = @"/" + Path.GetFileName(pathName);
                Uri uri = new Uri(uriString, UriKind.Relative);
                if (package.PartExists(uri))
                    return true;
            }
            return false;
        }//end PackageHasPart

        /// <summary>
        /// A package that cannot be opened or written throws, so Save shows the error.
        /// </summary>
        public void WritePart(string pathName, string data)
        {
            // OpenOrCreate lets the first save create a package at the chosen path; later writes
            // open the existing one.
            using (Package package = Package.Open(GetPackagePath(), FileMode.OpenOrCreate))
            {
                String uriString = @"/" + Path.GetFileName(pathName);
                Uri uri = new Uri(uriString, UriKind.Relative);
                // The old part is deleted first because CreatePart fails on a URI that already
                // exists, so a write replaces the whole content rather than appending to it.
                if (package.PartExists(uri))
                    package.DeletePart(uri);
                PackagePart part = package.CreatePart(uri, String.Empty, CompressionOption.Maximum);
                // Encoding.UTF8 writes a byte order mark ahead of the text; disposing the writer
                // also closes the part stream before the package is flushed.
                using (StreamWriter writer = new StreamWriter(part.GetStream(), Encoding.UTF8))
                    writer.Write(data);
                package.Flush();
            }
        }//end WritePart

        public string ReadPart(string pathName)
        {
            StringBuilder result = new StringBuilder();
            // Like PackageHasPart, this needs an existing package file and throws when there is
            // none.
            using (Package package = Package.Open(GetPackagePath(), FileMode.Open))
            {
                String uriString = @"/" + Path.GetFileName(pathName);
                Uri uri = new Uri(uriString, UriKind.Relative);
                // A missing part yields an empty string, which looks the same to a caller as a
                // part that holds no text.
                if (package.PartExists(uri))
                {
                    PackagePart part = package.GetPart(uri);
                    // The reader detects and strips the UTF-8 byte order mark that WritePart adds,
                    // so the text read back equals the text written.
                    using (StreamReader reader = new StreamReader(part.GetStream(), Encoding.UTF8))
                    {
                        char[] chars = new char[4096];
                        // Reads in 4096-character chunks until Read returns 0; a 10000-character
                        // part takes three reads of 4096, 4096 and 1808.
                        int charsRead = reader.Read(chars, 0, chars.Length);
                        while (charsRead != 0)
                        {
                            result.Append(chars, 0, charsRead);
                            charsRead = reader.Read(chars, 0, chars.Length);
                        }
                    }
                }
            }
            return result.ToString();
        }//end ReadPart

        private ObservableCollection<WorkspaceTab> tabs = new ObservableCollection<WorkspaceTab>();
        /// <summary>
        /// -1 means no tab has been selected yet; each operation sets it from 0 upward as it visits
        /// the tabs.
        /// </summary>
        private int selectedTab = -1;
        /// <summary>
        /// Default package path, used until a file-name switch or a dialog replaces it.
        /// </summary>
        private string fileName = "C:\\SupportToolX9.zip";
        private string productName = "SYNEVEL Support Tool - X9";
        private string importPath = null;
        private string exportPath = null;
        private string reportPath = null;
        private bool automate = false;
        private bool disposed;
        private Dispatcher dispatcher;
        /// <summary>
        /// The three events act as thread-safe flags for the running operations; they are tested
        /// with WaitOne(0), which returns at once without blocking.
        /// </summary>
        private ManualResetEvent loading = new ManualResetEvent(false);
        private ManualResetEvent refreshing = new ManualResetEvent(false);
        private ManualResetEvent saving = new ManualResetEvent(false);
        public WorkspaceViewModel(string[] args)
        {
            // An argument is handled by the first branch whose option it matches, so the order of
            // these tests decides any overlap between option prefixes.
            foreach (string arg in args)
            {
                if (arg.Equals(AutomateOption, StringComparison.OrdinalIgnoreCase))
                    SetSkipRefresh(true);
                else if (arg.StartsWith(FileNameOption, StringComparison.OrdinalIgnoreCase)) try
                {
                    // The value is the text between the first and second '='; an argument with no
                    // '=' makes token[1] throw, the catch swallows it and the setting keeps its
                    // default.
                    String[] token = arg.Split('=');
                    // The extension is always appended: a value of C:\temp\run becomes the package
                    // path C:\temp\run.zip.
                    SetPackagePath(token[1] + ".zip");
                }
                catch { /* do nothing */ }
                else if (arg.StartsWith(ProductNameOption, StringComparison.OrdinalIgnoreCase)) try
                    {
                        String[] token = arg.Split('=');
                        SetProductName(token[1]);
                    }
                    catch { /* do nothing */ }
                else if (arg.StartsWith(ImportOption, StringComparison.OrdinalIgnoreCase)) try
                    {
                        String[] token = arg.Split('=');
                        SetImportPath(token[1]);
                    }
                    catch { /* do nothing */ }
                else if (arg.StartsWith(ExportOption, StringComparison.OrdinalIgnoreCase)) try
                    {
                        String[] token = arg.Split('=');
                        SetExportPath(token[1]);
                    }
                catch { /* do nothing */ }
                else if (arg.StartsWith(ReportOption, StringComparison.OrdinalIgnoreCase)) try
                        {
                            String[] token = arg.Split('=');
                            SetReportPath(token[1]);
                        }
                        catch { /* do nothing */ }
            }//end foreach

            // The dispatcher of the constructing thread is stored here, and every later UI update
            // from a worker is marshalled through it, so the view model must be built on the UI
            // thread.
            SetDispatcher(Dispatcher.CurrentDispatcher);
            // Progress has to exist before the refresh below starts, because RefreshTabs drives
            // it.
            Progress = new ProgressState(this);
            // Tab order fixes the SelectedTab index and progress step for each tab. Summary, Log
            // and Processes are always present, and the others only when their command-line
            // value is non-empty.
            Tabs.Add(new SummaryTab(this));
            if (!String.IsNullOrEmpty(GetImportPath()))
                Tabs.Add(new ImportTab(this));
            if (!String.IsNullOrEmpty(GetExportPath()))
                Tabs.Add(new ExportTab(this));
            if (!String.IsNullOrEmpty(GetReportPath()))
                Tabs.Add(new ReportTab(this));
            Tabs.Add(new LogTab(this));
            Tabs.Add(new ProcessesTab(this));
            // Automate skips the start-up refresh; the main window is passed as the command
            // parameter, and RefreshTabs later uses it as the owner of its error box.
            if (!IsSkipRefresh())
                CommandRefresh.Execute(GetMainWindow());
        }//end constructor

        /// <summary>
        /// Kept out of the constructor so that the constructor runs where PresentationFramework
        /// is absent (Mono): a method naming a missing assembly's type fails as a whole.
        /// </summary>
        private static object GetMainWindow()
        {
            return Application.Current.MainWindow;
        }//end GetMainWindow

        public Dispatcher GetDispatcher()
        {
            return dispatcher;
        }//end GetDispatcher

        private void SetDispatcher(Dispatcher value)
        {
            dispatcher = value;
        }//end SetDispatcher

        private RelayCommand load;
        public RelayCommand CommandLoad
        {
            get
            {
                // Each command is built on first use and then reused, pairing an operation with
                // its can-execute test.
                if (load == null)
                    load = new RelayCommand(
                        LoadThread,
                        CanLoad);
                return load;
            }//end get
        }//end property CommandLoad

        private RelayCommand refresh;
        public RelayCommand CommandRefresh
        {
            get
            {
                if (refresh == null)
                    refresh = new RelayCommand(
                        RefreshThread,
                        CanRefresh);
                return refresh;
            }//end get
        }//end property CommandRefresh

        private RelayCommand save;
        public RelayCommand CommandSave
        {
            get
            {
                if (save == null)
                    save = new RelayCommand(
                        SaveThread,
                        CanSave);
                return save;
            }//end get
        }//end property CommandSave

        private RelayCommand exit;
        public RelayCommand CommandExit
        {
            get
            {
                if (exit == null)
                    exit = new RelayCommand(
                        Exit,
                        CanExit);
                return exit;
            }//end get
        }//end CommandExit

        private ProgressState progress;
        public ProgressState Progress
        {
            get { return progress; }
            private set { progress = value; }
        }//end property Progress

        public bool IsSkipRefresh()
        {
            return automate;
        }

        public void SetSkipRefresh(bool value)
        {
            automate = value;
            // The event is raised under the name Automate, not the name of this method.
            RaisePropertyChanged("Automate");
        }

        public ObservableCollection<WorkspaceTab> Tabs
        {
            get { return tabs; }
        }//end property Tabs

        public int SelectedTab
        {
            get { return selectedTab; }
            set
            {
                // The assignment and the notification run on the UI thread, because this setter is
                // called from worker threads while they walk the tabs.
                Action action = delegate { selectedTab = value; RaisePropertyChanged("SelectedTab"); };
                GetDispatcher().Invoke(DispatcherPriority.Normal, action);
            }//end set
        }//end property SelectedTab

        public String GetPackagePath()
        {
            return fileName;
        }

        public void SetPackagePath(String value)
        {
            fileName = value;
            RaisePropertyChanged("FileName");
        }

        public String ProductName
        {
            get { return productName; }
        }

        public void SetProductName(String value)
        {
            productName = value;
            RaisePropertyChanged("ProductName");
        }

        public String GetImportPath()
        {
            return importPath;
        }

        public void SetImportPath(String value)
        {
            importPath = value;
            RaisePropertyChanged("QueryName_Event");
        }

        public String GetExportPath()
        {
            return exportPath;
        }

        public void SetExportPath(String value)
        {
            exportPath = value;
            RaisePropertyChanged("QueryName_TransDetail");
        }

        public String GetReportPath()
        {
            return reportPath;
        }

        public void SetReportPath(String value)
        {
            reportPath = value;
            RaisePropertyChanged("QueryName_VerificationResult");
        }

        public bool Loading
        {
            // Reports whether the event is set without waiting, so the property reads true only
            // while a load is in progress.
            get { return loading.WaitOne(0); }
        }//end property Loading

        public void SetLoading(bool value)
        {
            // Setting or resetting the event and then raising Loading is the only way the flag
            // changes; Refreshing and Saving follow the same scheme.
            if (value)
                loading.Set();
            else
                loading.Reset();
            RaisePropertyChanged("Loading");
        }//end SetLoading

        public bool Refreshing
        {
            get { return refreshing.WaitOne(0); }
        }//end property Refreshing

        public void SetRefreshing(bool value)
        {
            if (value)
                refreshing.Set();
            else
                refreshing.Reset();
            RaisePropertyChanged("Refreshing");
        }//end SetRefreshing

        public bool Saving
        {
            get { return saving.WaitOne(0); }
        }//end property Saving

        public void SetSaving(bool value)
        {
            if (value)
                saving.Set();
            else
                saving.Reset();
            RaisePropertyChanged("Saving");
        }//end SetSaving

        private bool CanLoad(object parameter)
        {
            // CanLoad, CanRefresh and CanSave all return false while any of the three flags is
            // set.
            return (loading.WaitOne(0) == false) && (refreshing.WaitOne(0) == false) && (saving.WaitOne(0) == false);
        }

        private void LoadThread(object parameter)
        {
            BackgroundWorker worker = null;
            try
            {
                worker = new BackgroundWorker();
                worker.DoWork += delegate(object sender, DoWorkEventArgs e)
                {
                    // Runs on a worker thread; the parameter is the command parameter, and
                    // anything that is not a Window becomes a null owner.
                    LoadPackage(parameter as Window);
                };
                worker.RunWorkerAsync();
            }//end try
            finally
            {
                if (worker != null)
                    worker.Dispose();
            }//end finally
        }//end LoadThread

        private bool CanRefresh(object parameter)
        {
            return (loading.WaitOne(0) == false) && (refreshing.WaitOne(0) == false) && (saving.WaitOne(0) == false);
        }

        private void RefreshThread(object parameter)
        {
            BackgroundWorker worker = null;
            try
            {
                worker = new BackgroundWorker();
                worker.DoWork += delegate(object sender, DoWorkEventArgs e)
                {
                    RefreshTabs(parameter as Window);
                };
                worker.RunWorkerAsync();
            }//end try
            finally
            {
                if (worker != null)
                    worker.Dispose();
            }//end finally
        }//end RefreshThread

        private bool CanSave(object parameter)
        {
            return (loading.WaitOne(0) == false) && (refreshing.WaitOne(0) == false) && (saving.WaitOne(0) == false);
        }

        private void SaveThread(object parameter)
        {
            BackgroundWorker worker = null;
            try
            {
                worker = new BackgroundWorker();
                worker.DoWork += delegate(object sender, DoWorkEventArgs e)
                {
                    Save(parameter as Window);
                };
                worker.RunWorkerAsync();
            }//end try
            finally
            {
                if (worker != null)
                    worker.Dispose();
            }//end finally
        }//end SaveThread

        private bool CanExit(object parameter)
        {
            return true;
        }

        private void Exit(object parameter)
        {
            // Application.Current is null when no WPF application is running, in which case Exit
            // does nothing.
            if (Application.Current != null)
                Application.Current.Shutdown();
        }//end Exit()

        public void LoadPackage(Window owner)
        {
            try
            {
                // Checked again on the worker so that a second load is skipped while the flag is
                // still set.
                if (!Loading)
                {
                    Boolean? result = null;
                    // The dialog has to run on the UI thread; Invoke is synchronous, so result is
                    // already filled in when the test below reads it.
                    Action action = delegate
                    {
                        OpenFileDialog dialog = new OpenFileDialog();
                        dialog.Title = ProductName;
                        dialog.Filter = AppResources.SaveDialogFilter;
                        dialog.FileName = GetPackagePath();
                        dialog.CheckFileExists = true;
                        result = dialog.ShowDialog(owner);
                        // The new path is stored before any tab loads, so the tabs' ReadPart calls
                        // open the chosen file.
                        if (result == true)
                            SetPackagePath(dialog.FileName);
                    };
                    GetDispatcher().Invoke(DispatcherPriority.Normal, action);
                    // A cancelled dialog leaves result false or null: nothing loads, no progress
                    // is shown, and the finally block still clears the flag.
                    if (result == true)
                    {
                        SetLoading(true);
                        Progress.BeginProgress(AppResources.LoadLog);
                        // With only an import path given there are four tabs, so Maximum is 5,
                        // Value steps through 1 to 4 as each tab starts, and CompleteProgress
                        // fills it to 5.
                        int i = 0;
                        foreach (WorkspaceTab tab in Tabs)
                        {
                            SelectedTab = i;
                            Progress.Value = ++i;
                            tab.Load();
                        } //end foreach
                        Progress.CompleteProgress(AppResources.LoadCompleted);
                    }//end if
                }//end if
            }//end try
            catch (Exception e)
            {
                AppLog.Instance.Error(e);
                // Also runs when the failure happened before BeginProgress, for example in the
                // dialog; the bar then jumps to the Maximum left over from the previous run before
                // it is hidden.
                Progress.AbortProgress();
                Action action = delegate
                {
                    MessageBox.Show(owner, e.Message, AppResources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                };
                GetDispatcher().Invoke(DispatcherPriority.Normal, action);
            }//end catch
            finally
            {
                SetLoading(false);
                // Send is the highest dispatcher priority, so the commands are re-evaluated with
                // the flag already cleared before other queued UI work runs.
                GetDispatcher().Invoke(DispatcherPriority.Send, new Action(() =>
                {
                    CommandLoad.OnCanExecuteChanged();
                    CommandRefresh.OnCanExecuteChanged();
                    CommandSave.OnCanExecuteChanged();
                    CommandExit.OnCanExecuteChanged();
                }));
            }//end finally
        }//end LoadPackage

        public void RefreshTabs(Window owner)
        {
            try
            {
                // Unlike load and save there is no dialog: the flag is set at once and every tab's
                // Refresh runs in tab order.
                if (!Refreshing)
                {
                    SetRefreshing(true);
                    Progress.BeginProgress(AppResources.RefreshLog);
                    int i = 0;
                    foreach (WorkspaceTab tab in Tabs)
                    {
                        SelectedTab = i;
                        Progress.Value = ++i;
                        tab.Refresh();
                    }//end foreach
                    Progress.CompleteProgress(AppResources.QueryCompleted);
                }//end if
            }//end try
            catch (Exception e)
            {
                AppLog.Instance.Error(e);
                Progress.AbortProgress();
                Action action = delegate
                {
                    MessageBox.Show(owner, e.Message, AppResources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                };
                GetDispatcher().Invoke(DispatcherPriority.Normal, action);
            }//end catch
            finally
            {
                SetRefreshing(false);
                GetDispatcher().Invoke(DispatcherPriority.Send, new Action(() =>
                {
                    CommandLoad.OnCanExecuteChanged();
                    CommandRefresh.OnCanExecuteChanged();
                    CommandSave.OnCanExecuteChanged();
                    CommandExit.OnCanExecuteChanged();
                }));
            }//end finally
        }//end RefreshTabs

        private void Save(Window owner)
        {
            try
            {
                if (!Saving)
                {
                    Boolean? result = null;
                    Action action = delegate
                    {
                        SaveFileDialog dialog = new SaveFileDialog();
                        dialog.Title = ProductName;
                        dialog.Filter = AppResources.SaveDialogFilter;
                        dialog.FileName = GetPackagePath();
                        // Unlike the open dialog, a name that does not exist yet is accepted, and
                        // WritePart then creates the package there.
                        dialog.CheckFileExists = false;
                        result = dialog.ShowDialog(owner);
                        if (result == true)
                            SetPackagePath(dialog.FileName);
                    };
                    GetDispatcher().Invoke(DispatcherPriority.Normal, action);
                    if (result == true)
                    {
                        // The flag is set only after the dialog is accepted, so CanSave stays true
                        // while the dialog is open.
                        SetSaving(true);
                        Progress.BeginProgress(AppResources.SaveLog);
                        int i = 0;
                        foreach (WorkspaceTab tab in Tabs)
                        {
                            SelectedTab = i;
                            Progress.Value = ++i;
                            tab.Save();
                        }//end foreach
                        Progress.CompleteProgress(AppResources.SaveCompleted);
                    }//end if
                }//end if
            }//end try
            catch (Exception e)
            {
                AppLog.Instance.Error(e);
                Progress.AbortProgress();
                Action action = delegate
                {
                    MessageBox.Show(owner, e.Message, AppResources.ProductName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                };
                GetDispatcher().Invoke(DispatcherPriority.Normal, action);
            }//end catch
            finally
            {
                SetSaving(false);
                GetDispatcher().Invoke(DispatcherPriority.Send, new Action(() =>
                {
                    CommandLoad.OnCanExecuteChanged();
                    CommandRefresh.OnCanExecuteChanged();
                    CommandSave.OnCanExecuteChanged();
                    CommandExit.OnCanExecuteChanged();
                }));
            }//end finally
        }//end Save

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises on whatever thread calls it: SelectedTab wraps the call in the dispatcher, while
        /// SetLoading, SetRefreshing and SetSaving raise on the worker thread that calls them.
        /// </summary>
        internal void RaisePropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }//end RaisePropertyChanged
    } //end class WorkspaceViewModel

    /// <summary>
    /// Drives a progress bar for the view model's operations; every setter marshals through the
    /// owner's dispatcher, so it can be called from a worker.
    /// </summary>
    sealed class ProgressState : INotifyPropertyChanged
    {
        private WorkspaceViewModel owner;
        private String text = String.Empty;
        private int value = 0;
        private int maximum = 0;

        public ProgressState(WorkspaceViewModel owner)
        {
            this.owner = owner;
        }//end constructor

        public void BeginProgress(string log)
        {
            Text = log;
            // One step per tab plus one final step for completion, which matches the ++i steps in
            // the loops.
            Maximum = owner.Tabs.Count + 1;
            Value = 0;
            Visibility = Visibility.Visible;
        }

        public void AbortProgress()
        {
            Value = Maximum;
            Text = AppResources.Aborted;
            // Blocks the calling worker for half a second, so the full bar and its text stay
            // visible before the bar is reset and hidden.
            Thread.Sleep(500);
            Value = 0;
            Visibility = Visibility.Hidden;
        }

        public void CompleteProgress(string text)
        {
            // Same sequence as AbortProgress, but with the caller's completion text shown instead
            // of the aborted text.
            Value = Maximum;
            Text = text;
            Thread.Sleep(500);
            Value = 0;
            Visibility = Visibility.Hidden;
        }

        public string Text
        {
            get { return text; }
            set
            {
                Action action = delegate { text = value; RaisePropertyChanged("Text"); };
                owner.GetDispatcher().Invoke(DispatcherPriority.Normal, action);
            }
        }

        // A flag rather than a Visibility field, so that the class loads where PresentationCore is
        // absent (Mono). Only Visible and Hidden are ever set.
        bool visible;
        public Visibility Visibility
        {
            get { return visible ? Visibility.Visible : Visibility.Hidden; }
            set
            {
                // Any value other than Visible is stored as false, so setting Collapsed reads back
                // as Hidden.
                Action action = delegate { visible = (value == Visibility.Visible); RaisePropertyChanged("Visibility"); };
                owner.GetDispatcher().Invoke(DispatcherPriority.Normal, action);
            }
        }

        public int Value
        {
            get { return value; }
            set
            {
                // this.value is the field; the bare value is the setter's argument captured by the
                // delegate.
                Action action = delegate { this.value = value; RaisePropertyChanged("Value"); };
                owner.GetDispatcher().Invoke(DispatcherPriority.Normal, action);
            }
        }

        public int Maximum
        {
            get { return maximum; }
            set
            {
                Action action = delegate { this.maximum = value; RaisePropertyChanged("Maximum"); };
                owner.GetDispatcher().Invoke(DispatcherPriority.Normal, action);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        internal void RaisePropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }//end RaisePropertyChanged
    }//end class ProgressState
