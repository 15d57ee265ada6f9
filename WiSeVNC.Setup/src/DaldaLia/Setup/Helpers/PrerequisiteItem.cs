using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DaldaLia.Setup.Helpers
{
	/// <summary>
	/// One rule the machine must meet before setup plans; the prerequisite page lists these.
	/// </summary>
	public sealed class PrerequisiteItem : INotifyPropertyChanged
	{
		private PrerequisiteCheckStatus _status;
		private string _message;

		public event PropertyChangedEventHandler PropertyChanged;

		public string Id { get; set; }

		public string Rule { get; set; }

		public PrerequisiteCheckStatus Status
		{
			get { return _status; }
			set
			{
				_status = value;
				OnPropertyChanged("Status");
			}
		}

		public string Message
		{
			get { return _message; }
			set
			{
				_message = value;
				OnPropertyChanged("Message");
			}
		}

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	public sealed class PrerequisiteItems : ObservableCollection<PrerequisiteItem>
	{
	}
}
