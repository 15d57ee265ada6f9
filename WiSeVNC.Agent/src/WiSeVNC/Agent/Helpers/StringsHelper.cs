using System.ComponentModel;

namespace WiSeVNC.Agent.Helpers
{
  /// <summary>
  /// Allows binding strings from a resource file.
  /// </summary>
  public sealed class StringsHelper : INotifyPropertyChanged
  {
    #region Component Designer generated code

    /// <summary>
    /// Event raised when a property value has changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises an event when a property value has changed.
    /// </summary>
    void Raise_PropertyChanged(string name)
    {
      // Nothing is raised until a binding has subscribed.
      if (null != PropertyChanged)
      {
        PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
      }
    }

    #endregion Component Designer generated code

    #region Properties

    /// <summary>
    /// Gets or sets the imported localized application strings.
    /// </summary>
    public Strings Strings
    {
      get { return stringValue; }
      // Raising the notification makes bindings read Strings again, which returns stringValue.
      set { Raise_PropertyChanged("Strings"); }
    }

    #endregion Properties

    #region Locals

    /// <summary>
    /// One Strings instance per helper, returned by every get.
    /// </summary>
    Strings stringValue = new Strings();

    #endregion Locals
  }
}
