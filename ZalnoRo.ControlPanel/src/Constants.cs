/*
 * Holds the service addresses and fixed ids the control panel uses. The two API base addresses are
 * read from appSettings when those keys are present and otherwise fall back to the built-in
 * values; the remaining values are fixed in code.
 */
using System.Configuration;

namespace ZalnoRo.ControlPanel
{
	public static class Constants
	{
		//////////////////////// MY ZALNORO ////////////////////////
		public static readonly string DESKTOP_API_BASE_URL = ConfigurationManager.AppSettings["DesktopApiBaseUrl"] ?? "https://desktop-api.example/api";

		//////////////////////// XRMS ////////////////////////
		public static readonly string XRMS_API_BASE_URL = ConfigurationManager.AppSettings["XrmsApiBaseUrl"] ?? "https://licensing-api.example/api/v2";

		public static readonly string DESKTOP_PRODUCT_ID = "cd0eb86b-88be-42d2-bca5-58bbf0c36606";
		public static readonly string DESKTOP_CLIENT_ID = "YOUR_CLIENT_ID";
		public static readonly string AUTH0_DOMAIN = "auth.example";
		public static readonly string API_AUDIENCE = "https://licensing-api.example";
	}
}
