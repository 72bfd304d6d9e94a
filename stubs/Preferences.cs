// Stand-in for the outside client library's preferences service, which can't be had here.
// Only the members that the framework calls.
namespace Autodesk.DataManagement.Client.Framework.Forms.Services
{
	/// <summary>
	/// Application preferences, kept by profile, section and name.
	/// </summary>
	public interface IApplicationPreferencesService
	{
		string ProfileName { get; set; }
		T Get<T>(string section, string name, T defaultValue);
		void Set<T>(string section, string name, T value);
	}
}
