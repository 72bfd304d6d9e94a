// Stand-in for the outside client library's forms library, which can't be had here.
// Only the members that the framework calls; the messages are Windows Forms message boxes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
	/// <summary>
	/// The buttons of a message box.
	/// </summary>
	public enum ButtonConfiguration
	{
		OK,
		YesNo
	}
}

namespace Autodesk.DataManagement.Client.Framework.Forms
{
	/// <summary>
	/// Shared configuration, preferences and messages of the client applications.
	/// </summary>
	public static class Library
	{
		/// <summary>
		/// The look shared by every window of the application.
		/// </summary>
		public static class ApplicationConfiguration
		{
			/// <summary>
			/// Null until set.
			/// </summary>
			public static Icon ApplicationIcon { get; set; }

			static Font _mainFont;
			/// <summary>
			/// The system's default font until set.
			/// </summary>
			public static Font MainFont {
				get { return _mainFont ?? SystemFonts.DefaultFont; }
				set { _mainFont = value; }
			}
		}

		static readonly IApplicationPreferencesService _preferences = new MemoryPreferences();
		public static IApplicationPreferencesService ApplicationPreferences {
			get { return _preferences; }
		}

		public static DialogResult ShowMessage(string text, string title, ButtonConfiguration buttons = ButtonConfiguration.OK) {
			return MessageBox.Show(text, title, buttons == ButtonConfiguration.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK);
		}

		public static void ShowError(string text, string title) {
			MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Preferences held in memory for the life of the process.
		/// </summary>
		class MemoryPreferences : IApplicationPreferencesService
		{
			readonly Dictionary<Tuple<string, string, string>, object> _values = new Dictionary<Tuple<string, string, string>, object>();

			public string ProfileName { get; set; }

			public T Get<T>(string section, string name, T defaultValue) {
				object value;
				return _values.TryGetValue(Tuple.Create(ProfileName, section, name), out value) ? (T)value : defaultValue;
			}

			public void Set<T>(string section, string name, T value) {
				_values[Tuple.Create(ProfileName, section, name)] = value;
			}
		}
	}
}
