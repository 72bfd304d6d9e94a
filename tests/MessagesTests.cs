/*
 * Tests that the message handler's dialogs report the button that was clicked and take their title
 * and type from what they are given, and that an interactive workflow failure is shown in a box
 * titled from the shared options. Each test drives a modal dialog through Answer. Answer starts a
 * WinForms timer, then runs the code that shows the dialog. The timer's ticks are handled while
 * the modal loop pumps messages, so the tick handler can find the open form and click a button on
 * it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Connectivity.Explorer.Framework;
using Xunit;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Tests
{
	public class MessagesTests
	{
		/// <summary>
		/// A workflow whose run always throws, for checking how an interactive Execute reports the
		/// failure.
		/// </summary>
		class Failing : Workflow
		{
			protected override Result Run() { throw new InvalidOperationException("disk full"); }
		}

		/// <summary>
		/// A message with a settable Type; its text is derived from that type, so a message with no
		/// type set keeps the enum's default.
		/// </summary>
		class Note : CM.IMessage
		{
			public CM.Origin Origin {get {return CM.Origin.Local;}}
			public CM.Type Type {get; set;}
			public Operations Operation {get {return Operations.None;}}
			public string Text {get {return Type + " note";}}
		}

		Handler _handler = new Handler("Vault");

		/// <summary>
		/// Runs show while a timer clicks the button named on the first dialog that opens; returns
		/// that dialog, or null when none opened.
		/// </summary>
		static Form Answer(string button, Action show) {
			// Stays null when no form has opened by the time show returns; the timer is disposed
			// with the using block, so it cannot fire later.
			Form dialog = null;
			using (var timer = new Timer {Interval = 100}) {
				timer.Tick += (s, e) => {
					// Takes the last entry in OpenForms, which is treated as the dialog just
					// opened.
					dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
					if (dialog != null) {
						// Stops first so that later ticks cannot click again while the click
						// closes the dialog.
						timer.Stop();
						Find(dialog, button).PerformClick();
					}
				};
				timer.Start();
				show();
			}
			return dialog;
		}

		static Button Find(Control parent, string text) {
			foreach (Control c in parent.Controls) {
				// A depth-first search: a control that is not a button is searched for nested
				// buttons, while a button with other text is passed over.
				var button = c as Button ?? Find(c, text);
				if (button != null && button.Text == text) {
					return button;
				}
			}
			return null;
		}

		static Log LogOf(bool hasKey, params CM.IMessage[] messages) {
			var log = Log.CreateRestrictionLog("Check in");
			log.HasKey = hasKey;
			foreach (var message in messages) {
				log.Add("part.ipt", message);
			}
			return log;
		}

		[Fact]
		public void HandlerReturnsTheButtonClickedOnItsDialogs() {
			bool yes = false;
			var box = Answer("Yes", () => yes = _handler.Prompt("Check out part.ipt?"));
			Assert.True(yes);
			Assert.Equal("Vault", box.Text);
			var answer = DialogResult.None;
			var dialog = (RestrictionsDialog)Answer("Cancel", () => answer = _handler.Prompt(LogOf(true, new Error(new Exception("locked")))));
			Assert.Equal(DialogResult.Cancel, answer);
			Assert.Equal(RestrictionsDialog.DialogType.Prompt, dialog.Type);
			Assert.Equal("Check in", dialog.Text);
			// Expects that an empty message text opens no dialog at all, so Answer returns null.
			Assert.Null(Answer("OK", () => _handler.Output(string.Empty, CM.Type.Error)));
		}

		[Fact]
		public void TheLogDialogTakesTheTypeOfItsWorstMessage() {
			Func<Log, RestrictionsDialog> show = log => (RestrictionsDialog)Answer("OK", () => _handler.Output(log));
			var warning = new Note {Type = CM.Type.Warning};
			// With no key, the log containing an Error is shown as an Error dialog with only an OK
			// button.
			var dialog = show(LogOf(false, warning, new Error(new Exception("locked")), new Note()));
			Assert.Equal(RestrictionsDialog.DialogType.Error, dialog.Type);
			Assert.False(dialog.ItemsDisplay);
			Assert.Equal(RestrictionsDialog.ButtonConfiguration.OkOnly, dialog.Buttons);
			Assert.Equal(RestrictionsDialog.DialogType.Warning, show(LogOf(true, new Note(), warning)).Type);
			// When no message outranks the default type and the log has a key, the dialog is a
			// Prompt.
			Assert.Equal(RestrictionsDialog.DialogType.Prompt, show(LogOf(true, new Note())).Type);
		}

		[Fact]
		public void AnInteractiveRunShowsItsFailureTitledWithTheOptions() {
			Root.SharedInstance.Options.DialogTitle = "Add-in";
			// Connecting is required here, because Execute on an unconnected controller fails with
			// the login message before Run is ever reached.
			Root.SharedInstance.DataCtrlManager.CreateAndActivate("messages").Connect();
			Result res = null;
			var box = Answer("OK", () => res = new Failing().Execute());
			Assert.Equal(ExitCode.FAIL, res.Code);
			Assert.Equal("Add-in", box.Text);
		}
	}
}
