using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using DaldaLia.Setup.Helpers;
using WiSeVNC.Setup.Properties;

namespace DaldaLia.Setup
{
	/// <summary>
	/// The setup application: it holds the product, the wizard's context and the events the
	/// bootstrapper application hooks, and runs the wizard in a WPF Application. The WPF objects
	/// are made only in Resources and Start, so the App and its models load where WPF is absent.
	/// </summary>
	internal sealed class App
	{
		/// <summary>
		/// Windows Installer's code for an installation the user ended.
		/// </summary>
		private const int UserExit = 1602;

		private readonly BootstrapperApplication _ba;
		private readonly Product _product = new Product();
		private readonly SetupContext _context;
		private readonly ManualResetEvent _closed = new ManualResetEvent(false);
		private Dispatcher _dispatcher;

		public event Func<int> ValidatePackage;
		public event Action<PrerequisiteItem> PrerequisiteCheckStepPostSteps;
		public event Action FinishStepPreSteps;
		public event Action FinishStepPostSteps;

		public App(BootstrapperApplication ba)
		{
			_ba = ba;
			_context = new SetupContext(this);
			// Hooked after the context's models, so the detected mode and the reboot need are
			// known when these run.
			_ba.DetectComplete += OnDetectComplete;
			_ba.ApplyComplete += OnApplyComplete;
		}

		public Product Product
		{
			get { return _product; }
		}

		/// <summary>
		/// The wizard's state, the DataContext of its window.
		/// </summary>
		public SetupContext Context
		{
			get { return _context; }
		}

		/// <summary>
		/// A reboot is pending (from detection) or chosen on the finish page.
		/// </summary>
		public bool RestartRequired { get; set; }

		/// <summary>
		/// The install succeeded and the finish page shows its choices.
		/// </summary>
		public bool ShowFinishContent
		{
			get { return _context.Step == SetupStep.Finish; }
		}

		/// <summary>
		/// The bundle's InstallFolder variable, or null where the bundle has none.
		/// </summary>
		public string InstallLocation
		{
			get
			{
				Engine engine = _ba.Engine;
				return engine.StringVariables.Contains("InstallFolder") ? engine.StringVariables["InstallFolder"] : null;
			}
		}

		/// <summary>
		/// The wizard's window, the parent of the engine's elevation prompt.
		/// </summary>
		public IntPtr WindowHandle { get; private set; }

		/// <summary>
		/// The resources of the WPF Application that runs the wizard; every window finds them.
		/// </summary>
		public ResourceDictionary Resources
		{
			get { return GetApplication().Resources; }
		}

		public BootstrapperApplication GetBootstrapper()
		{
			return _ba;
		}

		/// <summary>
		/// Shows the wizard, has the engine detect (the prerequisite check and the plan follow), and
		/// returns once the wizard is closed and the engine is told to quit.
		/// </summary>
		public void Start()
		{
			Application application = GetApplication();
			_dispatcher = Dispatcher.CurrentDispatcher;

			SetupView view = new SetupView(_context);
			view.Closed += OnViewClosed;
			WindowHandle = new WindowInteropHelper(view).EnsureHandle();
			EventRegistry.Attach(OnFilesInUse);

			_ba.Engine.Detect();
			application.Run(view);
			_ba.Engine.Quit(ShowFinishContent ? 0 : (_context.Error.Code != 0 ? _context.Error.Code : UserExit));
		}

		internal int RaiseValidatePackage()
		{
			Func<int> handler = ValidatePackage;
			if (handler != null)
			{
				foreach (Func<int> validate in handler.GetInvocationList())
				{
					int code = validate();
					if (code != 0)
					{
						return code;
					}
				}
			}
			return 0;
		}

		internal void RaisePrerequisiteCheck(PrerequisiteItem item)
		{
			Action<PrerequisiteItem> handler = PrerequisiteCheckStepPostSteps;
			if (handler != null)
			{
				handler(item);
			}
		}

		private static Application GetApplication()
		{
			if (Application.Current == null)
			{
				// Burn's host has no entry assembly: pack URIs resolve against this one.
				Application.ResourceAssembly = typeof(App).Assembly;
				new Application();
			}
			return Application.Current;
		}

		/// <summary>
		/// Notes a reboot left pending by an earlier install, then checks the prerequisites.
		/// </summary>
		private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
		{
			if (e.Status < 0)
			{
				_context.Error.Code = e.Status;
				_context.Error.Message = Strings.FatalErrorStep_MessageMain;
				_context.Step = SetupStep.Prerequisite;
				return;
			}

			RestartRequired = _ba.Engine.NumericVariables["RebootPending"] != 0;
			_dispatcher.BeginInvoke(new Action(() => _context.ViewModel.PrerequisiteCheck.Execute(null)));
		}

		/// <summary>
		/// A successful apply shows the finish page and waits for it to close, so that the user's
		/// reboot choice decides whether the engine restarts the machine.
		/// </summary>
		private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
		{
			if (e.Status < 0)
			{
				_context.Error.Type = ErrorType.Apply;
				_context.Error.Code = e.Status;
				_context.Error.Message = Strings.FatalErrorStep_MessageMain;
				_context.Step = SetupStep.Prerequisite;
				return;
			}

			_context.Step = SetupStep.Finish;
			_closed.WaitOne();
			if (RestartRequired)
			{
				e.Result = Result.Restart;
			}
		}

		private void OnViewClosed(object sender, EventArgs e)
		{
			Action handler = FinishStepPreSteps;
			if (handler != null)
			{
				handler();
			}

			_closed.Set();

			handler = FinishStepPostSteps;
			if (handler != null)
			{
				handler();
			}
		}

		/// <summary>
		/// Asks the user, on the wizard's thread, whether to go on while files are in use.
		/// </summary>
		private void OnFilesInUse(object sender, ResultArgs e)
		{
			StringBuilder text = new StringBuilder(Strings.InstallationStep_FilesInUseMain);
			foreach (FileInUseItem file in e.FilesInUse)
			{
				text.AppendLine().Append(file.Name);
			}

			_dispatcher.Invoke(new Action(() =>
			{
				MessageBoxResult answer = MessageBox.Show(text.ToString(), Strings.InstallationStep_FilesInUseTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
				e.Result = answer == MessageBoxResult.OK ? Result.Ignore : Result.Cancel;
			}));
		}
	}
}
