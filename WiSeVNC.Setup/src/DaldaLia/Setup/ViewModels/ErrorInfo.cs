using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace DaldaLia.Setup.ViewModels
{
	/// <summary>
	/// The error that stopped the setup, shown on the prerequisite page.
	/// </summary>
	internal sealed class ErrorInfo
	{
		public ErrorType Type { get; set; }

		public int Code { get; set; }

		public string Message { get; set; }
	}
}
