using System;
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;
using DaldaLia.Data;

namespace WiSeVNC.Agent.Views
{
  /// <summary>
  /// Interaction logic for AskUserWindow.xaml
  /// </summary>
  sealed partial class AskUserWindow : Window, INotifyPropertyChanged
  {
    #region Methods

    /// <summary>
    /// Object constructor.
    /// </summary>
    public AskUserWindow(string sessid, RECT wndbounds, int timeout)
    {
      // Text is prepared here and only put into messageText once the window has loaded.
      sessionText = string.Format(Strings.SessionAcceptInfo, sessid);

      askTimeout = timeout;

      InitializeComponent();

      // Starts fully transparent; the Loaded storyboard fades it to 1 over 0.2 s.
      this.Opacity = 0.0;

      // A close that comes from neither a button nor the countdown leaves the result as None.
      SetResult(AcceptanceResult.None);

      this.DataContext = this;

      // The window sits 10 px from the chosen edge, e.g. Bottom with a working area 1040 high and
      // Height 150 gives Top = 880.
      anchor = GetScreenEdge();
      switch (anchor)
      {
        case ScreenEdge.Top:

          Top = wndbounds.Height + 10;
          Left = GetLeft(wndbounds);
          break;

        case ScreenEdge.Bottom:

          Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 10 - (int)Height;
          Left = GetLeft(wndbounds);
          break;

        case ScreenEdge.Left:

          Top = GetTop(wndbounds);
          Left = wndbounds.Width + 10;
          break;

        case ScreenEdge.Right:

          Top = GetTop(wndbounds);
          Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 10 - (int)Width;
          break;
      }
    }

    /// <summary>
    /// Event handler for <see cref="Window.Loaded"/>
    /// </summary>
    void AskUserDialog_Loaded(object sender, RoutedEventArgs e)
    {
      messageText.Text = sessionText;

      // Background thread, so a running countdown never keeps the process alive.
      thrCountdown = new Thread(Timeout)
      {
        IsBackground = true
      };
      thrCountdown.Start();
    }

    /// <summary>
    /// Event handler for <see cref="Button.Click"/>
    /// </summary>
    void Button_Accepted_Click(object sender, RoutedEventArgs e)
    {
      SetResult(AcceptanceResult.Accepted);
      Close();
    }

    /// <summary>
    /// Event handler for <see cref="Button.Click"/>
    /// </summary>
    void Button_Rejected_Click(object sender, RoutedEventArgs e)
    {
      SetResult(AcceptanceResult.Rejected);
      Close();
    }

    /// <summary>
    /// Closes the window when the countdown has expired.
    /// </summary>
    void Timeout_Resolved()
    {
      // An answer given by a button shortly before, while the window fades out, stays.
      if (GetResult() == AcceptanceResult.None)
      {
        SetResult(AcceptanceResult.TimedOut);
        Close();
      }
    }

    /// <summary>
    /// Event handler for <see cref="Window.Closing"/>
    /// </summary>    
    void AskUserDialog_Closing(object sender, CancelEventArgs e)
    {
      // Unsubscribing first lets the Close from the fade-out handler go through instead of being
      // cancelled again.
      Closing -= new CancelEventHandler(AskUserDialog_Closing);
      // The first close is cancelled so the window can fade out over 200 ms before really closing.
      e.Cancel = true;
      DoubleAnimation a1 = new DoubleAnimation(0.0, TimeSpan.FromMilliseconds(200));
      a1.Completed += new EventHandler(AskUserDialog_Completed);
      this.BeginAnimation(OpacityProperty, a1);
    }

    /// <summary>
    /// Closes the window once the fade-out animation has finished.
    /// </summary>
    void AskUserDialog_Completed(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Counts down to close the query window.
    /// </summary>
    void Timeout()
    {
      try
      {
        timeoutValue = askTimeout;
        // Runs timeout + 1 passes, e.g. 30 shows 30 down to 0 over about 31 s; a negative timeout
        // resolves at once.
        while (timeoutValue >= 0)
        {
          // Invoke is synchronous, so the text is updated on the UI thread before the thread
          // sleeps.
          this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(Timeout_Updated));
          if (userInteract)
          {
            userInteract = false;
            timeoutValue++;
          }
          Thread.Sleep(1000);
          timeoutValue--;
        }
        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(Timeout_Resolved));
      }
      catch
      {
      }
    }

    /// <summary>
    /// Updates the displayed number as the counter decreases.
    /// </summary>
    void Timeout_Updated()
    {
      timerText.Text = string.Format(Strings.SessionAcceptTimer, timeoutValue);
    }

    /// <summary>
    /// Determines the position of the inform window.
    /// </summary>
    ScreenEdge GetScreenEdge()
    {
      //
      // Default setting is bottom.
      //
      ScreenEdge edge = ScreenEdge.Bottom;

      // A taskbar on the left or right narrows the working area, so Top is considered only at full
      // width.
      if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width == System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width)
      {
        if (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top > 0)
        {
          edge = ScreenEdge.Top;
        }
      }
      else
      {
        edge = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Left > 0 ?
            ScreenEdge.Left :
            ScreenEdge.Right;
      }
      return edge;
    }

    int GetLeft(RECT wndbounds)
    {
      // Centres the window on wndbounds.Left with a 10 px margin, e.g. Width 360: Left 100 gives
      // 10; Left 1800 on a 1920 area gives 1550.
      int left = wndbounds.Left - (int)(this.Width / 2);
      if (left < 0) left = 10;
      if ((left + this.Width + 10) > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
      {
        left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - (int)this.Width - 10;
      }
      return left;
    }

    int GetTop(RECT wndbounds)
    {
      // Same clamping vertically, e.g. Height 150 and Top 40 gives -35, so 10.
      int top = wndbounds.Top - (int)(this.Height / 2);
      if (top < 0) top = 10;
      if ((top + this.Height + 10) > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
      {
        top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - (int)this.Height - 10;
      }
      return top;
    }

    #endregion Methods

    #region Properties

    /// <summary>
    /// Gets the answer given by the user.
    /// </summary>
    internal AcceptanceResult GetResult()
    {
      return userResponse;
    }

    void SetResult(AcceptanceResult value)
    {
      userResponse = value;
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

    Thread thrCountdown;
    int timeoutValue;
    /// <summary>
    /// The constructor always replaces this default.
    /// </summary>
    int askTimeout = -1;
    bool userInteract = false;

    string sessionText = string.Empty;
    ScreenEdge anchor = ScreenEdge.Bottom;
    AcceptanceResult userResponse = AcceptanceResult.None;

    #endregion Locals

    #region Types

    /// <summary>
    /// Screen edge next to which the window is shown.
    /// </summary>
    enum ScreenEdge
    {
      Top = 0,
      Bottom = 1,
      Left = 2,
      Right = 3
    }

    #endregion Types
  }
}
