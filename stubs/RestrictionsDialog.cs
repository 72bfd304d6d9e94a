// Stand-in for the outside client library's restrictions dialog, which can't be had here.
// Only the members that the framework calls: a Windows Forms dialog listing items and their reasons.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Connectivity.Explorer.Framework
{
	/// <summary>
	/// Lists restrictions, each an item and the reason it is restricted.
	/// </summary>
	public class RestrictionsDialog : Form
	{
		public enum DialogType { Prompt, Warning, Error }

		public enum ButtonConfiguration { OkOnly, OkCancel }

		public class RestrictionReasonPair
		{
			public RestrictionReasonPair(string item, string reason) {
				Item = item;
				Reason = reason;
			}
			public string Item { get; private set; }
			public string Reason { get; private set; }
		}

		readonly ArrayList _pairs;
		readonly PictureBox _icon = new PictureBox { Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.CenterImage };
		readonly Label _summary = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
		readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
		readonly Label _detail = new Label { Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(4) };
		readonly Label _moreDetail = new Label { Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(4) };
		readonly Button _ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
		readonly Button _cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

		public RestrictionsDialog(ArrayList pairs) {
			_pairs = pairs;
			ClientSize = new Size(520, 320);
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = false;
			ShowInTaskbar = false;

			var header = new Panel { Dock = DockStyle.Top, Height = 56 };
			header.Controls.Add(_summary);
			header.Controls.Add(_icon);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(_cancel);
			buttons.Controls.Add(_ok);
			// Docking takes the last added first, so the list fills what the others leave.
			Controls.Add(_list);
			Controls.Add(_moreDetail);
			Controls.Add(_detail);
			Controls.Add(buttons);
			Controls.Add(header);
			AcceptButton = _ok;
			CancelButton = _cancel;
		}

		/// <summary>
		/// The icon shown.
		/// </summary>
		public DialogType Type { get; set; }
		/// <summary>
		/// Whether the list of items and reasons is shown.
		/// </summary>
		public bool ShowDetails { get; set; }
		/// <summary>
		/// Whether the item column is shown.
		/// </summary>
		public bool ItemsDisplay { get; set; }
		public ButtonConfiguration Buttons { get; set; }

		/// <summary>
		/// Sets the title and summary; each further text is shown when not empty.
		/// </summary>
		public void SetMessagesExplicit(string title, string summary, string detail, string moreDetail) {
			Text = title;
			_summary.Text = summary;
			_detail.Text = detail;
			_moreDetail.Text = moreDetail;
		}

		protected override void OnLoad(EventArgs e) {
			_icon.Image = (Type == DialogType.Error ? SystemIcons.Error : Type == DialogType.Warning ? SystemIcons.Warning : SystemIcons.Question).ToBitmap();
			_detail.Visible = !string.IsNullOrEmpty(_detail.Text);
			_moreDetail.Visible = !string.IsNullOrEmpty(_moreDetail.Text);
			_cancel.Visible = Buttons == ButtonConfiguration.OkCancel;
			_list.Visible = ShowDetails;
			if (ItemsDisplay) {
				_list.Columns.Add("Item", 160);
			}
			_list.Columns.Add("Reason", ItemsDisplay ? 330 : 490);
			foreach (RestrictionReasonPair pair in _pairs) {
				_list.Items.Add(ItemsDisplay ? new ListViewItem(new[] { pair.Item, pair.Reason }) : new ListViewItem(pair.Reason));
			}
			base.OnLoad(e);
		}
	}
}
