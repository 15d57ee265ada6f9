namespace WiSeVNC.Setup.Properties
{
    /// <summary>
    ///   一個強類型的資源類別，用於查詢當地語系化的字串等等。
    /// </summary>
    // 此類別是自動利用 StronglyTypedResourceBuilder
    // 類別透過如 ResGen 或 Visual Studio 的工具來建立。
    // 若要加入或移除members，請編輯您的 .ResX 檔，然後再重新執行 ResGen
    // (以 /str 作為命令選項)，或重建 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WiSeVNC.Setup.Properties.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用這個強類型資源類別，針對所有資源查閱
        ///   覆寫目前執行緒的 CurrentUICulture 屬性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string DowngradeStep_DowngradeNotSupported {
            get {
                return ResourceManager.GetString("DowngradeStep_DowngradeNotSupported", resourceCulture);
            }
        }
        
        public static string DowngradeStep_MessageBottom {
            get {
                return ResourceManager.GetString("DowngradeStep_MessageBottom", resourceCulture);
            }
        }
        
        public static string DowngradeStep_MessageMain {
            get {
                return ResourceManager.GetString("DowngradeStep_MessageMain", resourceCulture);
            }
        }
        
        public static string DowngradeStep_Title {
            get {
                return ResourceManager.GetString("DowngradeStep_Title", resourceCulture);
            }
        }

        public static string ExpiredInstallerStep_DownloadReference {
            get {
                return ResourceManager.GetString("ExpiredInstallerStep_DownloadReference", resourceCulture);
            }
        }
        
        public static string ExpiredInstallerStep_MessageBottom {
            get {
                return ResourceManager.GetString("ExpiredInstallerStep_MessageBottom", resourceCulture);
            }
        }
        
        public static string ExpiredInstallerStep_MessageMain {
            get {
                return ResourceManager.GetString("ExpiredInstallerStep_MessageMain", resourceCulture);
            }
        }
        
        public static string ExpiredInstallerStep_Title {
            get {
                return ResourceManager.GetString("ExpiredInstallerStep_Title", resourceCulture);
            }
        }
        
        public static string FatalErrorStep_Code {
            get {
                return ResourceManager.GetString("FatalErrorStep_Code", resourceCulture);
            }
        }
        
        public static string FatalErrorStep_Header {
            get {
                return ResourceManager.GetString("FatalErrorStep_Header", resourceCulture);
            }
        }
        
        public static string FatalErrorStep_Message {
            get {
                return ResourceManager.GetString("FatalErrorStep_Message", resourceCulture);
            }
        }
        
        public static string FatalErrorStep_MessageBottom {
            get {
                return ResourceManager.GetString("FatalErrorStep_MessageBottom", resourceCulture);
            }
        }
        
        public static string FatalErrorStep_MessageMain {
            get {
                return ResourceManager.GetString("FatalErrorStep_MessageMain", resourceCulture);
            }
        }
        
        public static string FatalErrorStep_Title {
            get {
                return ResourceManager.GetString("FatalErrorStep_Title", resourceCulture);
            }
        }
        
        public static string FatalErrorStep_Type {
            get {
                return ResourceManager.GetString("FatalErrorStep_Type", resourceCulture);
            }
        }
        
        public static string FinishStep_AutoStart {
            get {
                return ResourceManager.GetString("FinishStep_AutoStart", resourceCulture);
            }
        }
        
        public static string FinishStep_BodyContentText {
            get {
                return ResourceManager.GetString("FinishStep_BodyContentText", resourceCulture);
            }
        }
        
        public static string FinishStep_InstallMessageMain {
            get {
                return ResourceManager.GetString("FinishStep_InstallMessageMain", resourceCulture);
            }
        }
        
        public static string FinishStep_InstallTitle {
            get {
                return ResourceManager.GetString("FinishStep_InstallTitle", resourceCulture);
            }
        }
        
        public static string FinishStep_MessageBottom {
            get {
                return ResourceManager.GetString("FinishStep_MessageBottom", resourceCulture);
            }
        }
        
        public static string FinishStep_RebootNow {
            get {
                return ResourceManager.GetString("FinishStep_RebootNow", resourceCulture);
            }
        }
        
        public static string FinishStep_RepairMessageMain {
            get {
                return ResourceManager.GetString("FinishStep_RepairMessageMain", resourceCulture);
            }
        }
        
        public static string FinishStep_RepairTitle {
            get {
                return ResourceManager.GetString("FinishStep_RepairTitle", resourceCulture);
            }
        }
        
        public static string FinishStep_RestartRequired {
            get {
                return ResourceManager.GetString("FinishStep_RestartRequired", resourceCulture);
            }
        }
        
        public static string FinishStep_RestartRequiredShort {
            get {
                return ResourceManager.GetString("FinishStep_RestartRequiredShort", resourceCulture);
            }
        }
        
        public static string FinishStep_StartNow {
            get {
                return ResourceManager.GetString("FinishStep_StartNow", resourceCulture);
            }
        }
        
        public static string FinishStep_UninstallMessageMain {
            get {
                return ResourceManager.GetString("FinishStep_UninstallMessageMain", resourceCulture);
            }
        }
        
        public static string FinishStep_UninstallTitle {
            get {
                return ResourceManager.GetString("FinishStep_UninstallTitle", resourceCulture);
            }
        }

        public static string HomepageUrl {
            get {
                return ResourceManager.GetString("HomepageUrl", resourceCulture);
            }
        }
        
        public static string InitializationStep_MessageMain {
            get {
                return ResourceManager.GetString("InitializationStep_MessageMain", resourceCulture);
            }
        }
        
        public static string InitializationStep_Title {
            get {
                return ResourceManager.GetString("InitializationStep_Title", resourceCulture);
            }
        }
        
        public static string InstallationLocationStep_ButtonChange {
            get {
                return ResourceManager.GetString("InstallationLocationStep_ButtonChange", resourceCulture);
            }
        }
        
        public static string InstallationLocationStep_Freespace {
            get {
                return ResourceManager.GetString("InstallationLocationStep_Freespace", resourceCulture);
            }
        }
        
        public static string InstallationLocationStep_GroupDiskspace {
            get {
                return ResourceManager.GetString("InstallationLocationStep_GroupDiskspace", resourceCulture);
            }
        }
        
        public static string InstallationLocationStep_MessageLocation {
            get {
                return ResourceManager.GetString("InstallationLocationStep_MessageLocation", resourceCulture);
            }
        }
        
        public static string InstallationLocationStep_Subtitle {
            get {
                return ResourceManager.GetString("InstallationLocationStep_Subtitle", resourceCulture);
            }
        }
        
        public static string InstallationLocationStep_Title {
            get {
                return ResourceManager.GetString("InstallationLocationStep_Title", resourceCulture);
            }
        }
        
        public static string InstallationLocationStep_Totalspace {
            get {
                return ResourceManager.GetString("InstallationLocationStep_Totalspace", resourceCulture);
            }
        }

        public static string InstallationModeStep_BodyContentText {
            get {
                return ResourceManager.GetString("InstallationModeStep_BodyContentText", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_MessageBottom {
            get {
                return ResourceManager.GetString("InstallationModeStep_MessageBottom", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_MessageMain {
            get {
                return ResourceManager.GetString("InstallationModeStep_MessageMain", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_MessageRelatedMain {
            get {
                return ResourceManager.GetString("InstallationModeStep_MessageRelatedMain", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_ModeInstall {
            get {
                return ResourceManager.GetString("InstallationModeStep_ModeInstall", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_ModeReinstall {
            get {
                return ResourceManager.GetString("InstallationModeStep_ModeReinstall", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_ModeRepair {
            get {
                return ResourceManager.GetString("InstallationModeStep_ModeRepair", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_ModeUninstall {
            get {
                return ResourceManager.GetString("InstallationModeStep_ModeUninstall", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_ModeUpgrade {
            get {
                return ResourceManager.GetString("InstallationModeStep_ModeUpgrade", resourceCulture);
            }
        }
        
        public static string InstallationModeStep_Title {
            get {
                return ResourceManager.GetString("InstallationModeStep_Title", resourceCulture);
            }
        }

        public static string InstallationStep_FilesInUseMain {
            get {
                return ResourceManager.GetString("InstallationStep_FilesInUseMain", resourceCulture);
            }
        }
        
        public static string InstallationStep_FilesInUseTitle {
            get {
                return ResourceManager.GetString("InstallationStep_FilesInUseTitle", resourceCulture);
            }
        }
        
        public static string InstallationStep_InitMessage {
            get {
                return ResourceManager.GetString("InstallationStep_InitMessage", resourceCulture);
            }
        }
        
        public static string InstallationStep_InstallInitialize {
            get {
                return ResourceManager.GetString("InstallationStep_InstallInitialize", resourceCulture);
            }
        }
        
        public static string InstallationStep_MessageMain {
            get {
                return ResourceManager.GetString("InstallationStep_MessageMain", resourceCulture);
            }
        }
        
        public static string InstallationStep_MsgBoxError {
            get {
                return ResourceManager.GetString("InstallationStep_MsgBoxError", resourceCulture);
            }
        }
        
        public static string InstallationStep_MsgBoxFatalError {
            get {
                return ResourceManager.GetString("InstallationStep_MsgBoxFatalError", resourceCulture);
            }
        }
        
        public static string InstallationStep_MsgBoxWarning {
            get {
                return ResourceManager.GetString("InstallationStep_MsgBoxWarning", resourceCulture);
            }
        }
        
        public static string InstallationStep_Subtitle {
            get {
                return ResourceManager.GetString("InstallationStep_Subtitle", resourceCulture);
            }
        }
        
        public static string InstallationStep_Title {
            get {
                return ResourceManager.GetString("InstallationStep_Title", resourceCulture);
            }
        }
        
        public static string LicenseStep_MessageAgree {
            get {
                return ResourceManager.GetString("LicenseStep_MessageAgree", resourceCulture);
            }
        }
        
        public static string LicenseStep_MessageMain {
            get {
                return ResourceManager.GetString("LicenseStep_MessageMain", resourceCulture);
            }
        }
        
        public static string LicenseStep_Title {
            get {
                return ResourceManager.GetString("LicenseStep_Title", resourceCulture);
            }
        }
        
        public static string LicenseText {
            get {
                return ResourceManager.GetString("LicenseText", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_ButtonRerun {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_ButtonRerun", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_MessageBody {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_MessageBody", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_MessageMain {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_MessageMain", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_MessageReviewErrors {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_MessageReviewErrors", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_MessageReviewWarnings {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_MessageReviewWarnings", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_RestartRequired {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_RestartRequired", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_RestartRequiredFail {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_RestartRequiredFail", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_RestartRequiredPass {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_RestartRequiredPass", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_Result {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_Result", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_ResultFail {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_ResultFail", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_ResultPass {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_ResultPass", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_ResultRun {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_ResultRun", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_ResultUnknown {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_ResultUnknown", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_ResultWarn {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_ResultWarn", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_Rule {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_Rule", resourceCulture);
            }
        }

        public static string PrerequisiteCheckStep_Title {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_Title", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_WinVersion {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_WinVersion", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_WinVersionFail {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_WinVersionFail", resourceCulture);
            }
        }
        
        public static string PrerequisiteCheckStep_WinVersionPass {
            get {
                return ResourceManager.GetString("PrerequisiteCheckStep_WinVersionPass", resourceCulture);
            }
        }

        public static string ReadyStep_Header {
            get {
                return ResourceManager.GetString("ReadyStep_Header", resourceCulture);
            }
        }
        
        public static string ReadyStep_InfoBack {
            get {
                return ResourceManager.GetString("ReadyStep_InfoBack", resourceCulture);
            }
        }
        
        public static string ReadyStep_InfoCancel {
            get {
                return ResourceManager.GetString("ReadyStep_InfoCancel", resourceCulture);
            }
        }
        
        public static string ReadyStep_InfoNext {
            get {
                return ResourceManager.GetString("ReadyStep_InfoNext", resourceCulture);
            }
        }
        
        public static string ReadyStep_InstallMode {
            get {
                return ResourceManager.GetString("ReadyStep_InstallMode", resourceCulture);
            }
        }
        
        public static string ReadyStep_Language {
            get {
                return ResourceManager.GetString("ReadyStep_Language", resourceCulture);
            }
        }
        
        public static string ReadyStep_Location {
            get {
                return ResourceManager.GetString("ReadyStep_Location", resourceCulture);
            }
        }
        
        public static string ReadyStep_MessageMain {
            get {
                return ResourceManager.GetString("ReadyStep_MessageMain", resourceCulture);
            }
        }
        
        public static string ReadyStep_Platform {
            get {
                return ResourceManager.GetString("ReadyStep_Platform", resourceCulture);
            }
        }
        
        public static string ReadyStep_PreviousVersion {
            get {
                return ResourceManager.GetString("ReadyStep_PreviousVersion", resourceCulture);
            }
        }
        
        public static string ReadyStep_Setting {
            get {
                return ResourceManager.GetString("ReadyStep_Setting", resourceCulture);
            }
        }
        
        public static string ReadyStep_Title {
            get {
                return ResourceManager.GetString("ReadyStep_Title", resourceCulture);
            }
        }
        
        public static string ReadyStep_Value {
            get {
                return ResourceManager.GetString("ReadyStep_Value", resourceCulture);
            }
        }

        public static string RebootPendingStep_Body {
            get {
                return ResourceManager.GetString("RebootPendingStep_Body", resourceCulture);
            }
        }
        
        public static string RebootPendingStep_MessageBottom {
            get {
                return ResourceManager.GetString("RebootPendingStep_MessageBottom", resourceCulture);
            }
        }
        
        public static string RebootPendingStep_MessageMain {
            get {
                return ResourceManager.GetString("RebootPendingStep_MessageMain", resourceCulture);
            }
        }
        
        public static string RebootPendingStep_RebootNow {
            get {
                return ResourceManager.GetString("RebootPendingStep_RebootNow", resourceCulture);
            }
        }
        
        public static string RebootPendingStep_Title {
            get {
                return ResourceManager.GetString("RebootPendingStep_Title", resourceCulture);
            }
        }

        public static string SetupView_Back {
            get {
                return ResourceManager.GetString("SetupView_Back", resourceCulture);
            }
        }
        
        public static string SetupView_Cancel {
            get {
                return ResourceManager.GetString("SetupView_Cancel", resourceCulture);
            }
        }
        
        public static string SetupView_Close {
            get {
                return ResourceManager.GetString("SetupView_Close", resourceCulture);
            }
        }
        
        public static string SetupView_File {
            get {
                return ResourceManager.GetString("SetupView_File", resourceCulture);
            }
        }
        
        public static string SetupView_Finish {
            get {
                return ResourceManager.GetString("SetupView_Finish", resourceCulture);
            }
        }
        
        public static string SetupView_Ignore {
            get {
                return ResourceManager.GetString("SetupView_Ignore", resourceCulture);
            }
        }
        
        public static string SetupView_Next {
            get {
                return ResourceManager.GetString("SetupView_Next", resourceCulture);
            }
        }
        
        public static string SetupView_No {
            get {
                return ResourceManager.GetString("SetupView_No", resourceCulture);
            }
        }
        
        public static string SetupView_Reboot {
            get {
                return ResourceManager.GetString("SetupView_Reboot", resourceCulture);
            }
        }
        
        public static string SetupView_Retry {
            get {
                return ResourceManager.GetString("SetupView_Retry", resourceCulture);
            }
        }
        
        public static string SetupView_SecondStart {
            get {
                return ResourceManager.GetString("SetupView_SecondStart", resourceCulture);
            }
        }
        
        public static string SetupView_Unknown {
            get {
                return ResourceManager.GetString("SetupView_Unknown", resourceCulture);
            }
        }
        
        public static string SetupView_Yes {
            get {
                return ResourceManager.GetString("SetupView_Yes", resourceCulture);
            }
        }

        public static string TrialExpiredStep_Info1 {
            get {
                return ResourceManager.GetString("TrialExpiredStep_Info1", resourceCulture);
            }
        }
        
        public static string TrialExpiredStep_Info2 {
            get {
                return ResourceManager.GetString("TrialExpiredStep_Info2", resourceCulture);
            }
        }
        
        public static string TrialExpiredStep_MessageBottom {
            get {
                return ResourceManager.GetString("TrialExpiredStep_MessageBottom", resourceCulture);
            }
        }
        
        public static string TrialExpiredStep_MessageMain {
            get {
                return ResourceManager.GetString("TrialExpiredStep_MessageMain", resourceCulture);
            }
        }
        
        public static string TrialExpiredStep_Title {
            get {
                return ResourceManager.GetString("TrialExpiredStep_Title", resourceCulture);
            }
        }
    }
}
