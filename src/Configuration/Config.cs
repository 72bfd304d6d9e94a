/*
 * Two configuration types live here. FileType turns a list of extensions into one case-insensitive
 * regular expression and tests names against it. Options gathers the settings that shape the GUI
 * and the workflows. Its icon, font, profile and preferences pass straight through to the shared
 * client-framework configuration and preferences, so values set there are seen by every other
 * reader of that shared state. The other flags and the supported file-type list are held only in
 * this instance. The check-in setup reads one preference and writes it back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using AdskLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Addin.Framework.Configuration
{
    /// <summary>
    /// FileType class. Supports regex regular expressions.
    /// </summary>
    public class FileType
    {
    	/// <summary>
    	/// With no extensions the pattern is ".+?", which matches any non-empty string. Otherwise
    	/// ("dwg", "ipt") becomes @"\.(dwg|ipt)$". Extensions are inserted unescaped, so each one
    	/// may itself be a regex fragment.
    	/// </summary>
    	public FileType(string desc, params string[] fileExts) {
			Description = desc;
			if (fileExts == null || fileExts.Length == 0) {
				RegularExpression = @".+?";
			} else {
				System.Text.StringBuilder bld = new System.Text.StringBuilder(@"\.(");
				for (int i = 0; i < fileExts.Length; i++) {
					if (i > 0) {bld.Append("|");}
					bld.Append(fileExts[i]);
				}
				// Anchoring at the end makes "a.dwg" match but "a.dwg.bak" fail.
				bld.Append(")$");
				
				RegularExpression = bld.ToString();
			}
		}
		
		public string Description {get; private set;}
		public string RegularExpression {get; private set;}
		
		/// <summary>
		/// For a pattern built from extensions, the input must contain the dot: ".DWG" and
		/// "part.dwg" match @"\.(dwg)$", but bare "dwg" does not. A null ext makes Regex.IsMatch
		/// throw.
		/// </summary>
		public bool Matches(string ext) {
			return Regex.IsMatch(ext, RegularExpression, RegexOptions.IgnoreCase);
		}
    }
    
    
    /// <summary>
    /// Generally controlling the look of the GUI
    /// </summary>
    public class Options
    {
        #region Constructors
        public Options()
        {
            // The icon of the running executable is kept as the fallback for when the shared
            // configuration has no icon.
            _defaultIcon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            	
            SupportReferenceEdit = false;
            SupportSharedSandbox = false;

            // The setter is private, but the list itself stays mutable, so callers can add to or
            // remove from these dwf/dwfx defaults.
            SupportedVisualizationFileTypes = new List<string>{"dwf", "dwfx"};
            SupportFolderDownloading = false;

            IsConsoleApp = false;
        }
        #endregion
        
        /// <summary>
        /// Setting null clears the shared icon, and the getter then falls back to _defaultIcon
        /// again.
        /// </summary>
        public Icon Icon { 
        	get { return AdskLibrary.ApplicationConfiguration.ApplicationIcon ?? _defaultIcon; }
			set {AdskLibrary.ApplicationConfiguration.ApplicationIcon = value; }
        }
        Icon _defaultIcon;
        
		public string DialogTitle { get; set; }
		
		/// <summary>
		/// Nothing is stored in this instance; Font and Profile read and write the shared framework
		/// state directly.
		/// </summary>
		public Font Font {
			get { return AdskLibrary.ApplicationConfiguration.MainFont; }
			set { AdskLibrary.ApplicationConfiguration.MainFont = value; }
		}
		
		public string Profile {
			get { return AdskLibrary.ApplicationPreferences.ProfileName; }
			set { AdskLibrary.ApplicationPreferences.ProfileName = value; }
		}
		
		public IApplicationPreferencesService Preferences {
			get {
				return AdskLibrary.ApplicationPreferences;
			}
		}
          
        #region File Property Options
        /// <summary>
        /// Configures whether the reference edit feature button is
        /// available to use.
        /// </summary>
        public bool SupportReferenceEdit {get; set;}
        /// <summary>
        /// Supports importing of data from other vaults.
        /// </summary>
        public bool SupportSharedSandbox {get; set;}
        #endregion

        /// <summary>
        /// Used to change whether the console client is used to work
        /// out whether the client is running in console mode.
        /// </summary>
        public bool IsConsoleApp { get; set; }

        #region Work Folder Options
        public bool SupportFolderDownloading { get; set; }
        #endregion
        
        /// <summary>
        /// Duplicates are allowed. isDefault only ever replaces DefaultFileType, so passing false
        /// leaves any earlier default in place.
        /// </summary>
        public void AddSupportedFileType(FileType ft, bool isDefault = false) {
        	_supportedFileTypes.Add(ft);
        	if (isDefault) {DefaultFileType = ft;}
        }
        /// <summary>
        /// The default is reset along with the list.
        /// </summary>
        public void ClearSupportedFileTypes() {
        	_supportedFileTypes.Clear();
        	DefaultFileType = null;
        }
        /// <summary>
        /// Afterwards the list holds exactly ft, and DefaultFileType is ft when isDefault is true,
        /// or null otherwise.
        /// </summary>
        public void SetSupportedFileType(FileType ft, bool isDefault = false) {
        	ClearSupportedFileTypes();
        	AddSupportedFileType(ft, isDefault);
        }
        
        public FileType DefaultFileType { get; set; }
        private List<FileType> _supportedFileTypes = new List<FileType>();
        /// <summary>
        /// A new read-only wrapper is returned on each get; it still views the live list, so later
        /// adds show through it.
        /// </summary>
        public IList<FileType> SupportedFileTypes {
        	get { return _supportedFileTypes.AsReadOnly(); }
        }
        public FileType EditableFileType {get; set;}
        public IList<string> SupportedVisualizationFileTypes { get; private set; }

		#region Check-in Options
        public const string CheckInOptionSectionName = "Checkin Options";
		/// <summary>
		/// A missing entry is read as true and persisted. An existing stored value is read and
		/// written back unchanged.
		/// </summary>
		public void InitializeCheckInOptions()
		{
			const string prop = PropertyIgnoreCheckInMachineNameValidation;
			var ignoreValidation = Preferences.Get(CheckInOptionSectionName, prop, true);
			Preferences.Set(CheckInOptionSectionName, prop, ignoreValidation);
		}
		public const string PropertyIgnoreCheckInMachineNameValidation = "IgnoreCheckInMachineNameValidation";

		#endregion

        /// <summary>
        /// Working directory
        /// </summary>
        public IFolderMapping WorkingFolderMapping { get; set; }
     }
}
