/*
 * Messages are shown to the user through client-framework dialogs. A single string or message
 * appears as an error box or a plain message box depending on its type. A log appears in a
 * restrictions dialog that lists every entry, and that dialog's kind is chosen from the worst
 * entry. The prompts return the user's choice as a yes/no bool or as the dialog result.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;
using AdskLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;
using AdskCurrency = Autodesk.DataManagement.Client.Framework.Forms.Currency;

namespace Autodesk.DataManagement.Addin.Framework.Services.Messaging
{
    /// <summary>
	/// Handle messages from the APIs.
	/// </summary>
	public class Handler : CM.IHandler
	{
		public Handler() : this(null) {}
		/// <summary>
		/// A null title falls back to the DialogTitle in the shared options; the parameterless
		/// constructor chains here with null.
		/// </summary>
		public Handler(string title = null) {
			DialogTitle = title ?? Root.SharedInstance.Options.DialogTitle;
		}
		
		public string DialogTitle {get; set;}
        
        /// <summary>
        /// Null or empty text shows nothing. Only Error uses the error box, while Info, Warning and
        /// any other type use the plain message box.
        /// </summary>
        public virtual void Output(string message, CM.Type type = CM.Type.Info) {
			if (string.IsNullOrEmpty(message)) {
				return;
			}
			
			if (type == CM.Type.Error) {
				AdskLibrary.ShowError(message, DialogTitle);
			} else {			
				AdskLibrary.ShowMessage(message, DialogTitle);
			}
		}
        
        public virtual void Output(CM.IMessage message) {
			if (message == null) {
				return;
			}
			
			Output(message.Text, message.Type);
		}
		
		public virtual void Output(CM.ILog log) {
			ShowRestrictionDialog(log);
		}

        public virtual bool Prompt(string message) {
			// Returns true only when Yes is chosen; closing the box any other way gives false.
			return AdskLibrary.ShowMessage(message, DialogTitle, AdskCurrency.ButtonConfiguration.YesNo) == DialogResult.Yes;
		}
		
		public virtual DialogResult Prompt(CM.ILog log) {
			return ShowRestrictionDialog(log, true);
		}
		
		/// <summary>
		/// In prompt mode the dialog is always a Prompt with OK/Cancel. Otherwise an Error entry
		/// makes it an Error dialog, else a Warning entry makes it a Warning dialog, else it is a
		/// Prompt, always with OK only.
		/// </summary>
		private DialogResult ShowRestrictionDialog(CM.ILog log, bool isPrompt = false)
		{
			bool hasError = false;
			bool hasWarning = false;
			
			ArrayList pairs = new ArrayList();
			foreach (var record in log.Messages) {
				var key = record.Item1;
				var msg = record.Item2;
				
				if (msg.Type== CM.Type.Warning) {
					hasWarning = true;
				} else if (msg.Type == CM.Type.Error) {
					hasError = true;
				}
				
				// Keys are blanked and the item column is hidden when the log has no keys.
				pairs.Add(new Connectivity.Explorer.Framework.RestrictionsDialog.RestrictionReasonPair(log.HasKey? key:string.Empty, msg.Text));
			}
			
			using (var dialog = new Connectivity.Explorer.Framework.RestrictionsDialog(pairs) {
				Type = isPrompt ? 
					Connectivity.Explorer.Framework.RestrictionsDialog.DialogType.Prompt : 
					(hasError? Connectivity.Explorer.Framework.RestrictionsDialog.DialogType.Error : 
					(hasWarning? Connectivity.Explorer.Framework.RestrictionsDialog.DialogType.Warning: Connectivity.Explorer.Framework.RestrictionsDialog.DialogType.Prompt)),
				ShowDetails = true,
				ItemsDisplay = log.HasKey,
				Buttons = isPrompt? Connectivity.Explorer.Framework.RestrictionsDialog.ButtonConfiguration.OkCancel: Connectivity.Explorer.Framework.RestrictionsDialog.ButtonConfiguration.OkOnly,
			}) {
				dialog.SetMessagesExplicit(log.Title, log.Summary, string.Empty, string.Empty);
				// When called from Output(ILog), the returned result is discarded because only OK
				// was offered.
				return dialog.ShowDialog();
			}
		}
	}
}
