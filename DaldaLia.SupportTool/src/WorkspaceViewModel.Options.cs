/// <summary>
/// The command-line switches read by the constructor. AutomateOption is matched whole; the others
/// are prefixes that end in '=' and the value follows, e.g. "/file=C:\diag" or "/product=Acme".
/// </summary>
sealed partial class WorkspaceViewModel
{
    public const string AutomateOption = "/automate";
    public const string FileNameOption = "/file=";
    public const string ProductNameOption = "/product=";
    public const string ImportOption = "/import=";
    public const string ExportOption = "/export=";
    public const string ReportOption = "/report=";
} //end class WorkspaceViewModel
