using System;
using System.ComponentModel;
using System.Windows;
using DaldaLia.Setup.Pages;

namespace DaldaLia.Setup
{
	/// <summary>
	/// The wizard's window: it shows the page of the context's current step.
	/// </summary>
	internal sealed partial class SetupView : Window
	{
		private readonly SetupContext _vm;

		public SetupView(SetupContext vm)
		{
			_vm = vm;
			InitializeComponent();
			DataContext = vm;
			vm.PropertyChanged += OnContextPropertyChanged;
			ShowStep();
		}

		/// <summary>
		/// The engine's events change the step on its own thread; the page changes on this one.
		/// </summary>
		private void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Step")
			{
				Dispatcher.BeginInvoke(new Action(ShowStep));
			}
		}

		/// <summary>
		/// Each step gets a new page, so its bindings read the context as it is now.
		/// </summary>
		private void ShowStep()
		{
			switch (_vm.Step)
			{
				case SetupStep.Welcome:
					stepHost.Content = new LicenseStep();
					break;
				case SetupStep.License:
					stepHost.Content = new TrialExpiredStep();
					break;
				case SetupStep.RelatedVersionConflict:
				case SetupStep.Modify:
					stepHost.Content = new InstallationModeStep();
					break;
				case SetupStep.PreApply:
					stepHost.Content = new ReadyStep();
					break;
				case SetupStep.Progress:
					stepHost.Content = new InstallationStep();
					break;
				case SetupStep.Finish:
					stepHost.Content = Application.Current.Resources["DockPanelFinish"];
					break;
				default:
					stepHost.Content = new PrerequisiteCheckStep();
					break;
			}
		}

		private void OnCloseClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The wizard stays open while the engine applies.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			e.Cancel = _vm.Step == SetupStep.Progress;
			base.OnClosing(e);
		}
	}
}
