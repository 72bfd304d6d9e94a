using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework;

namespace Autodesk.DataManagement.Addin.Framework.Configuration.VdfExtension
{
	/// <summary>
	/// Extensions over VDF namely Vault Client Framework, shared components among Vault add-ins.
	/// </summary>
	public static class Preferenes
	{
		public const string LoginSectionName = "Login";
		public const string PropertyAutoLogin = "AutoLogin";
		/// <summary>
		/// Delegates to the section overload with the login section name.
		/// </summary>
		public static bool IsAutoLogin(this IApplicationPreferencesService pref) {
			return IsAutoLogin(pref, LoginSectionName);
		}		
		/// <summary>
		/// A null section falls back to the login section; a missing preference reads as false.
		/// </summary>
		public static bool IsAutoLogin(this IApplicationPreferencesService pref, string section = null) {
			return pref.Get(section ?? LoginSectionName, PropertyAutoLogin, false);
		}
	}
}
