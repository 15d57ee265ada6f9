using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;

namespace WiSeVNC.Agent.Views
{
  /// <summary>
  /// Interaction logic for MsgBoxWindow.xaml
  /// </summary>  
  sealed partial class MsgBoxWindow : Window, INotifyPropertyChanged
  {
    #region Methods

    /// <summary>
    /// Object constructor.
    /// </summary>
    public MsgBoxWindow(string str)
    {
      // Set before InitializeComponent so the Message binding has the text as soon as DataContext
      // is set.
      message = str;
      InitializeComponent();
      // Needed so {Binding Message} resolves against this window.
      this.DataContext = this;
    }

    /// <summary>
    /// Event handler for <see cref="Window.Loaded"/>
    /// </summary>
    void MsgBoxWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // Synchronize text
      Message = message;
    }

    /// <summary>
    /// Event handler for <see cref="Button.Click"/>
    /// </summary>
    void BtnOK_Click(object sender, RoutedEventArgs e)
    {
      // Both the × button and OK close the window.
      Close();
    }

    #endregion Methods

    #region Properties

    public string Message
    {
      get { return message; }
      set { message = value; RaisePropertyChanged("Message"); }
    }

    #endregion Properties

    #region Component Designer generated code

    /// <summary>
    /// Event raised when a property value has changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises an event when a property value has changed.
    /// </summary>
    internal void RaisePropertyChanged(string name)
    {
      if (null != PropertyChanged)
      {
        PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
      }
    }

    #endregion Component Designer generated code

    #region Locals

    /// <summary>
    /// The constructor always overwrites this default.
    /// </summary>
    string message = "This message box was created solely for advertisement purposes. ";

    #endregion Locals
  }
}
