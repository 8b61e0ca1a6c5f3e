namespace ZalnoRo.Common.Win.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZalnoRo.Common.Win.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static DevExpress.Utils.Svg.SvgImage actions_forbid {
            get {
                object obj = ResourceManager.GetObject("actions_forbid", resourceCulture);
                return ((DevExpress.Utils.Svg.SvgImage)(obj));
            }
        }
        
        public static DevExpress.Utils.Svg.SvgImage arrow_button_down {
            get {
                object obj = ResourceManager.GetObject("arrow-button-down", resourceCulture);
                return ((DevExpress.Utils.Svg.SvgImage)(obj));
            }
        }
        
        public static DevExpress.Utils.Svg.SvgImage arrow_button_up {
            get {
                object obj = ResourceManager.GetObject("arrow-button-up", resourceCulture);
                return ((DevExpress.Utils.Svg.SvgImage)(obj));
            }
        }
        
        public static System.Drawing.Bitmap bug_error_64 {
            get {
                object obj = ResourceManager.GetObject("bug_error_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static DevExpress.Utils.Svg.SvgImage Clover {
            get {
                object obj = ResourceManager.GetObject("Clover", resourceCulture);
                return ((DevExpress.Utils.Svg.SvgImage)(obj));
            }
        }
        
        public static System.Drawing.Bitmap credit_card_front_warn_32 {
            get {
                object obj = ResourceManager.GetObject("credit_card_front_warn_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DatabaseCouldNotBeUpdated {
            get {
                return ResourceManager.GetString("DatabaseCouldNotBeUpdated", resourceCulture);
            }
        }
        
        public static string DatabaseDidNotNeedToBeUpdated {
            get {
                return ResourceManager.GetString("DatabaseDidNotNeedToBeUpdated", resourceCulture);
            }
        }
        
        public static string DatabaseUpdateCompletedSuccessfully {
            get {
                return ResourceManager.GetString("DatabaseUpdateCompletedSuccessfully", resourceCulture);
            }
        }
        
        public static string DatabaseUpdateDidNotRun {
            get {
                return ResourceManager.GetString("DatabaseUpdateDidNotRun", resourceCulture);
            }
        }
        
        public static string DefaultSignatureCaptureConsentFormName {
            get {
                return ResourceManager.GetString("DefaultSignatureCaptureConsentFormName", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap desktop_500x96 {
            get {
                object obj = ResourceManager.GetObject("desktop_500x96", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EmployeeTimeEntryPromptClockedIn {
            get {
                return ResourceManager.GetString("EmployeeTimeEntryPromptClockedIn", resourceCulture);
            }
        }
        
        public static string EmployeeTimeEntryPromptClockedOut {
            get {
                return ResourceManager.GetString("EmployeeTimeEntryPromptClockedOut", resourceCulture);
            }
        }
        
        public static string ErrorOpeningTattooManagementStudioRegistry {
            get {
                return ResourceManager.GetString("ErrorOpeningTattooManagementStudioRegistry", resourceCulture);
            }
        }
        
        public static string FeedbackNegativeText {
            get {
                return ResourceManager.GetString("FeedbackNegativeText", resourceCulture);
            }
        }
        
        public static string FeedbackPositiveText {
            get {
                return ResourceManager.GetString("FeedbackPositiveText", resourceCulture);
            }
        }
        
        public static string FreeTimeCalculatorAfterText {
            get {
                return ResourceManager.GetString("FreeTimeCalculatorAfterText", resourceCulture);
            }
        }
        
        public static string FreeTimeCalculatorNoTimeIntervalFound {
            get {
                return ResourceManager.GetString("FreeTimeCalculatorNoTimeIntervalFound", resourceCulture);
            }
        }
        
        public static string FreeTimeCalculatorTimeIntervalFound {
            get {
                return ResourceManager.GetString("FreeTimeCalculatorTimeIntervalFound", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap health_64 {
            get {
                object obj = ResourceManager.GetObject("health_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string HealthInspectorCannotOpenSqlConnectionDescription {
            get {
                return ResourceManager.GetString("HealthInspectorCannotOpenSqlConnectionDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorCannotOpenSqlConnectionProgressCaption {
            get {
                return ResourceManager.GetString("HealthInspectorCannotOpenSqlConnectionProgressCaption", resourceCulture);
            }
        }
        
        public static string HealthInspectorCannotOpenSqlConnectionResolution {
            get {
                return ResourceManager.GetString("HealthInspectorCannotOpenSqlConnectionResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorCannotOpenSqlConnectionSummary {
            get {
                return ResourceManager.GetString("HealthInspectorCannotOpenSqlConnectionSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseDoesNotExistDescription {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseDoesNotExistDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseDoesNotExistProgressCaption {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseDoesNotExistProgressCaption", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseDoesNotExistResolution {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseDoesNotExistResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseDoesNotExistSummary {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseDoesNotExistSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseMismatchDescription {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseMismatchDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseMismatchProgressCaption {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseMismatchProgressCaption", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseMismatchResolution {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseMismatchResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseMismatchResolution1 {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseMismatchResolution1", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseMismatchResolution2 {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseMismatchResolution2", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseMismatchSummary {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseMismatchSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseNotOnlineDescription {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseNotOnlineDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseNotOnlineProgressCaption {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseNotOnlineProgressCaption", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseNotOnlineResolution {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseNotOnlineResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseNotOnlineSummary {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseNotOnlineSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseStatusUnknownText {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseStatusUnknownText", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseSuspectDescription {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseSuspectDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseSuspectResolution {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseSuspectResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseSuspectSummary {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseSuspectSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorDatabaseVersionMismatchSummary {
            get {
                return ResourceManager.GetString("HealthInspectorDatabaseVersionMismatchSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorElevationText {
            get {
                return ResourceManager.GetString("HealthInspectorElevationText", resourceCulture);
            }
        }
        
        public static string HealthInspectorExceptionDescription {
            get {
                return ResourceManager.GetString("HealthInspectorExceptionDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorExceptionResolution {
            get {
                return ResourceManager.GetString("HealthInspectorExceptionResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorHostNameResolutionFailedDescription {
            get {
                return ResourceManager.GetString("HealthInspectorHostNameResolutionFailedDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorHostNameResolutionProgressCaption {
            get {
                return ResourceManager.GetString("HealthInspectorHostNameResolutionProgressCaption", resourceCulture);
            }
        }
        
        public static string HealthInspectorHostNameResolutionResolution {
            get {
                return ResourceManager.GetString("HealthInspectorHostNameResolutionResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorHostNameResolutionSummary {
            get {
                return ResourceManager.GetString("HealthInspectorHostNameResolutionSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorLoginFailedCaption {
            get {
                return ResourceManager.GetString("HealthInspectorLoginFailedCaption", resourceCulture);
            }
        }
        
        public static string HealthInspectorLoginFailedDescription {
            get {
                return ResourceManager.GetString("HealthInspectorLoginFailedDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorLoginFailedResolutionClient {
            get {
                return ResourceManager.GetString("HealthInspectorLoginFailedResolutionClient", resourceCulture);
            }
        }
        
        public static string HealthInspectorLoginFailedResolutionServer {
            get {
                return ResourceManager.GetString("HealthInspectorLoginFailedResolutionServer", resourceCulture);
            }
        }
        
        public static string HealthInspectorLoginFailedResolutionServerIntegratedSecurity {
            get {
                return ResourceManager.GetString("HealthInspectorLoginFailedResolutionServerIntegratedSecurity", resourceCulture);
            }
        }
        
        public static string HealthInspectorLoginFailedSummary {
            get {
                return ResourceManager.GetString("HealthInspectorLoginFailedSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorModuleInfoVersionIsEmpty {
            get {
                return ResourceManager.GetString("HealthInspectorModuleInfoVersionIsEmpty", resourceCulture);
            }
        }
        
        public static string HealthInspectorModuleInfoVersionParseError {
            get {
                return ResourceManager.GetString("HealthInspectorModuleInfoVersionParseError", resourceCulture);
            }
        }
        
        public static string HealthInspectorNoIssuesFound {
            get {
                return ResourceManager.GetString("HealthInspectorNoIssuesFound", resourceCulture);
            }
        }
        
        public static string HealthInspectorServiceDoesNotExistDescription {
            get {
                return ResourceManager.GetString("HealthInspectorServiceDoesNotExistDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorServiceDoesNotExistProgressCaption {
            get {
                return ResourceManager.GetString("HealthInspectorServiceDoesNotExistProgressCaption", resourceCulture);
            }
        }
        
        public static string HealthInspectorServiceDoesNotExistResolution {
            get {
                return ResourceManager.GetString("HealthInspectorServiceDoesNotExistResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorServiceDoesNotExistSummary {
            get {
                return ResourceManager.GetString("HealthInspectorServiceDoesNotExistSummary", resourceCulture);
            }
        }
        
        public static string HealthInspectorServiceNotRunningDescription {
            get {
                return ResourceManager.GetString("HealthInspectorServiceNotRunningDescription", resourceCulture);
            }
        }
        
        public static string HealthInspectorServiceNotRunningProgressCaption {
            get {
                return ResourceManager.GetString("HealthInspectorServiceNotRunningProgressCaption", resourceCulture);
            }
        }
        
        public static string HealthInspectorServiceNotRunningResolution {
            get {
                return ResourceManager.GetString("HealthInspectorServiceNotRunningResolution", resourceCulture);
            }
        }
        
        public static string HealthInspectorServiceNotRunningSummary {
            get {
                return ResourceManager.GetString("HealthInspectorServiceNotRunningSummary", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ok_button {
            get {
                object obj = ResourceManager.GetObject("ok_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap people_doctor_64 {
            get {
                object obj = ResourceManager.GetObject("people_doctor_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static DevExpress.Utils.Svg.SvgImage save {
            get {
                object obj = ResourceManager.GetObject("save", resourceCulture);
                return ((DevExpress.Utils.Svg.SvgImage)(obj));
            }
        }
        
        public static System.Drawing.Bitmap screen_warn_64 {
            get {
                object obj = ResourceManager.GetObject("screen_warn_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Icon ShieldIcon {
            get {
                object obj = ResourceManager.GetObject("ShieldIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string SignatureCapturePad64bitDriverWarning {
            get {
                return ResourceManager.GetString("SignatureCapturePad64bitDriverWarning", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap smiley_happy_64 {
            get {
                object obj = ResourceManager.GetObject("smiley_happy_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap smiley_sad_64 {
            get {
                object obj = ResourceManager.GetObject("smiley_sad_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap usb_connector_error_64 {
            get {
                object obj = ResourceManager.GetObject("usb_connector_error_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
