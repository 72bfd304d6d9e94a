/*
 * Exercises the data controller manager and the controller it creates. Covered here are connection
 * events and the check-in, check-out and undo rules, along with statuses and their change events.
 * The operation guard is tested as well. Each test gets its own instance of this class, and
 * therefore a fresh controller, created through the shared root.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Xunit;

namespace Autodesk.DataManagement.Addin.Framework.Tests
{
	public class BookkeepingTests
	{
		/// <summary>
		/// Storing under the name "bookkeeping" replaces whatever controller an earlier test left
		/// there, so every test starts with a new, disconnected controller.
		/// </summary>
		IDataController _ctrl = Root.SharedInstance.DataCtrlManager.CreateAndActivate("bookkeeping");
		IFile _file = new TestFile("part.ipt");

		[Fact]
		public void TheManagerKeepsControllersByNameAndTheActiveOne() {
			// This is the root's shared manager, and DestroyAll at the end empties it for later
			// tests.
			var manager = Root.SharedInstance.DataCtrlManager;
			var first = manager.CreateAndActivate("first");
			var second = manager.CreateAndActivate("second");
			Assert.Same(second, manager.Active);
			Assert.Same(first, manager.Get("first"));
			Assert.True(manager.Destroy("first"));
			Assert.False(manager.Destroy("first"));
			Assert.Null(manager.Get("first"));
			// Destroying a controller that is not active leaves Active untouched.
			Assert.Same(second, manager.Active);
			Assert.True(manager.Destroy("second"));
			Assert.Null(manager.Active);
			manager.CreateAndActivate("third");
			manager.DestroyAll();
			Assert.Null(manager.Get("third"));
			Assert.Null(manager.Active);
		}

		[Fact]
		public void ConnectAndDisconnectAreHeard() {
			var heard = new List<string>();
			_ctrl.ConnectionEstablished += (s, e) => heard.Add("connected");
			_ctrl.ConnectionDestroyed += (s, e) => heard.Add("disconnected");
			Assert.True(_ctrl.Connect());
			Assert.True(_ctrl.IsConnected);
			Assert.True(_ctrl.Disconnect());
			Assert.False(_ctrl.IsConnected);
			Assert.Equal(new[] {"connected", "disconnected"}, heard);
		}

		[Fact]
		public void CheckInCheckOutAndUndoFollowTheRules() {
			// Checking in fails while disconnected. Once connected, an uncontrolled file can't be
			// checked out or undone. After the first check-in, repeating it or undoing is NoNeed.
			// Checking out and then undoing returns the file to checked in, so it can be checked
			// out and in again.
			Assert.Equal(ExitCode.FAIL, _ctrl.CheckIn(_file).Code);
			_ctrl.Connect();
			Assert.Equal(ExitCode.FAIL, _ctrl.CheckOut(_file).Code);
			Assert.Equal(ExitCode.FAIL, _ctrl.UndoCheckOut(_file).Code);
			Assert.Equal(ExitCode.OK, _ctrl.CheckIn(_file).Code);
			Assert.Equal(ExitCode.NoNeed, _ctrl.CheckIn(_file).Code);
			Assert.Equal(ExitCode.NoNeed, _ctrl.UndoCheckOut(_file).Code);
			Assert.Equal(ExitCode.OK, _ctrl.CheckOut(_file).Code);
			Assert.Equal(ExitCode.NoNeed, _ctrl.CheckOut(_file).Code);
			Assert.Equal(ExitCode.OK, _ctrl.UndoCheckOut(_file).Code);
			Assert.Equal(ExitCode.OK, _ctrl.CheckOut(_file).Code);
			Assert.Equal(ExitCode.OK, _ctrl.CheckIn(_file).Code);
		}

		[Fact]
		public void StatusFollowsTheStateWhileConnectedOnly() {
			_ctrl.Connect();
			// A file the controller has never seen reports NotControlled, which allows a check-in
			// but no check-out.
			var status = _ctrl.GetFileStatus(_file);
			Assert.Equal("NotControlled", status.Title);
			Assert.True(status.CanParticipateCheckIn);
			Assert.False(status.CanParticipateCheckOut);
			_ctrl.CheckIn(_file);
			Assert.True(_ctrl.GetFileStatus(_file).CanParticipateCheckOut);
			_ctrl.CheckOut(_file);
			status = _ctrl.GetFileStatus(new List<IFile> {_file})[0];
			Assert.Equal("CheckedOut", status.Title);
			Assert.True(status.CanParticipateCheckIn);
			Assert.True(status.CanParticipateUndoCheckOut);
			// Disconnecting only hides the state: the status reads NotControlled until
			// reconnecting shows CheckedOut again.
			_ctrl.Disconnect();
			Assert.Equal("NotControlled", _ctrl.GetFileStatus(_file).Title);
			_ctrl.Connect();
			Assert.Equal("CheckedOut", _ctrl.GetFileStatus(_file).Title);
		}

		[Fact]
		public void EachChangeOfStatusIsHeard() {
			var heard = new List<string>();
			_ctrl.FileStatusChanged += (s, e) => heard.Add(e.Value.File.Name + " " + e.Value.Operation + " " + e.Value.Status.Title);
			_ctrl.Connect();
			_ctrl.CheckIn(_file);
			_ctrl.CheckIn(_file);
			_ctrl.CheckOut(_file);
			_ctrl.UndoCheckOut(_file);
			_ctrl.UndoCheckOut(_file);
			// Only real changes raise the event; the repeated check-in and repeated undo return
			// NoNeed and are not heard.
			Assert.Equal(new[] {"part.ipt CheckIn CheckedIn", "part.ipt CheckOut CheckedOut", "part.ipt UndoCheckOut CheckedIn"}, heard);
		}

		[Fact]
		public void TheOperationGuardRefusesASecondStartAndAnUnbalancedEnd() {
			// Refresh needs a started operation; a second start is refused until End, and End
			// succeeds once per Start.
			Assert.False(_ctrl.RefreshOperation());
			Assert.True(_ctrl.StartOperation());
			Assert.False(_ctrl.StartOperation());
			Assert.True(_ctrl.RefreshOperation());
			Assert.True(_ctrl.EndOperation());
			Assert.False(_ctrl.EndOperation());
		}
	}
}
