/*
 * Tests file-type matching and the Options held by the shared root. They cover the supported types
 * and their default, and how Options writes through to the library's shared configuration and
 * preferences. Check-in option setup and the auto-login reading are tested too. Because Options is
 * shared, each test sets the profile or types it relies on.
 */
using System.Drawing;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Configuration.VdfExtension;
using Autodesk.DataManagement.Addin.Framework.Services;
using Xunit;
using AdskLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Addin.Framework.Tests
{
	public class ConfigurationTests
	{
		Options _options = Root.SharedInstance.Options;

		[Fact]
		public void FileTypeMatchesItsExtensionsInAnyCaseAndWholeFileNames() {
			// Extensions are given without a dot and match case-insensitively, either as ".dwg" or
			// as the end of a whole file name; "plan.dwg.bak" fails because only the last
			// extension counts, and a bare "dwg" has no dot.
			var drawings = new FileType("Drawings", "dwg", "dxf");
			Assert.True(drawings.Matches(".dwg"));
			Assert.True(drawings.Matches("Site PLAN.DXF"));
			Assert.False(drawings.Matches("plan.dwg.bak"));
			Assert.False(drawings.Matches("dwg"));
			// A type with no extensions matches any nonempty name, even one without an extension.
			var all = new FileType("All files");
			Assert.True(all.Matches("README"));
			Assert.False(all.Matches(string.Empty));
		}

		[Fact]
		public void OptionsKeepTheSupportedFileTypesAndTheDefault() {
			var drawing = new FileType("Drawing", "dwg");
			var part = new FileType("Part", "ipt");
			// Passing true also makes drawing the default, and Add appends part. The one-argument
			// Set then replaces the list with part alone and leaves no default.
			_options.SetSupportedFileType(drawing, true);
			_options.AddSupportedFileType(part);
			Assert.Equal(new[] {drawing, part}, _options.SupportedFileTypes);
			Assert.Same(drawing, _options.DefaultFileType);
			_options.SetSupportedFileType(part);
			Assert.Equal(new[] {part}, _options.SupportedFileTypes);
			Assert.Null(_options.DefaultFileType);
		}

		[Fact]
		public void OptionsGoThroughTheSharedConfigurationAndPreferences() {
			Assert.NotNull(_options.Icon);
			// Options stores these values in the library's shared configuration, so the same
			// objects read back there; the icon is reset to null afterwards so later tests see it
			// unset again.
			_options.Icon = SystemIcons.Warning;
			Assert.Same(SystemIcons.Warning, AdskLibrary.ApplicationConfiguration.ApplicationIcon);
			_options.Icon = null;
			var font = new Font(FontFamily.GenericSansSerif, 12);
			_options.Font = font;
			Assert.Same(font, AdskLibrary.ApplicationConfiguration.MainFont);
			_options.Profile = "designer";
			Assert.Equal("designer", AdskLibrary.ApplicationPreferences.ProfileName);
			Assert.Same(AdskLibrary.ApplicationPreferences, _options.Preferences);
		}

		[Fact]
		public void CheckInOptionsStoreTrueWhenUnsetAndKeepAStoredFalse() {
			const string section = Options.CheckInOptionSectionName, key = Options.PropertyIgnoreCheckInMachineNameValidation;
			// Preferences are kept per profile, so each profile name gives a clean slate: unset
			// becomes true, and a stored false survives initialization.
			_options.Profile = "new user";
			_options.InitializeCheckInOptions();
			Assert.True(_options.Preferences.Get(section, key, false));
			_options.Profile = "strict user";
			_options.Preferences.Set(section, key, false);
			_options.InitializeCheckInOptions();
			Assert.False(_options.Preferences.Get(section, key, true));
		}

		[Fact]
		public void AutoLoginIsReadFromTheLoginSection() {
			_options.Profile = "auto login";
			Assert.False(_options.Preferences.IsAutoLogin());
			// A fresh profile reads false until the login value is stored; the call with "Other"
			// is still expected to read false.
			_options.Preferences.Set(Preferenes.LoginSectionName, Preferenes.PropertyAutoLogin, true);
			Assert.True(_options.Preferences.IsAutoLogin());
			Assert.False(_options.Preferences.IsAutoLogin("Other"));
		}
	}
}
