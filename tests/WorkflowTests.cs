/*
 * Tests Workflow.Execute with a test subclass whose Prepare and Run outcomes the tests set. The
 * tests check that Execute takes its controller, options, and document from Root.SharedInstance.
 * They also check that an unconnected controller fails before Prepare, that NoNeed from Prepare
 * skips Run, and that an exception from Run becomes a FAIL result. Finally they check that a
 * recording round-trips through the data provider's Deserialize and Serialize.
 */
using System;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Xunit;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Tests
{
	public class WorkflowTests
	{
		class Steps : Workflow
		{
			/// <summary>
			/// Public fields let each test set what Prepare and Run return, and Ran records whether
			/// Run was reached.
			/// </summary>
			public Result Prepared = new Result(true);
			public Func<Result> Work = () => new Result(true);
			public bool Ran;
			protected override Result Prepare() { return Prepared; }
			protected override Result Run() { Ran = true; return Work(); }
		}

		class Recorder : DataProviderAdaptor
		{
			public string Restored;
			/// <summary>
			/// Captures the recording handed to the provider so that the test can see it was
			/// restored before the run.
			/// </summary>
			public override void Deserialize(string data) { Restored = data; }
			public override string Serialize() { return "recorded"; }
		}

		/// <summary>
		/// xUnit builds a new test class instance for each test, so each test activates its own
		/// controller. It stays unconnected until the test calls Connect.
		/// </summary>
		IDataController _ctrl = Root.SharedInstance.DataCtrlManager.CreateAndActivate("workflow");
		Steps _flow = new Steps {Interactive = false};

		[Fact]
		public void ExecuteTakesItsParametersFromRootAndRuns() {
			_ctrl.Connect();
			Assert.True(_flow.Execute());
			Assert.True(_flow.Ran);
			Assert.Same(_ctrl, _flow.DataController);
			Assert.Same(Root.SharedInstance.Options, _ctrl.SystemOptions);
			Assert.Same(Root.SharedInstance.DocManager.Active, _flow.Document);
			Assert.Null(_flow.MessageHandler);
		}

		[Fact]
		public void ExecuteAsksToLogInWhenTheControllerIsNotConnected() {
			var res = _flow.Execute();
			Assert.Equal(ExitCode.FAIL, res.Code);
			// The login check fails with a Local-origin message, and Run is never reached.
			Assert.Equal(Resource.ErrMustLogin, res.Message.Text);
			Assert.Equal(CM.Origin.Local, res.Message.Origin);
			Assert.False(_flow.Ran);
		}

		[Fact]
		public void NoNeedFromPrepareSkipsRun() {
			_ctrl.Connect();
			_flow.Prepared = new Result(ExitCode.NoNeed);
			var res = _flow.Execute();
			Assert.Equal(ExitCode.NoNeed, res.Code);
			// A skipped run still returns the workflow's own message log.
			Assert.Same(_flow.MessageLog, res.MessageLog);
			Assert.False(_flow.Ran);
		}

		[Fact]
		public void AnExceptionInRunBecomesAFailure() {
			_ctrl.Connect();
			_flow.Work = () => { throw new InvalidOperationException("disk full"); };
			var res = _flow.Execute();
			Assert.Equal(ExitCode.FAIL, res.Code);
			// The exception's message becomes the result's message text.
			Assert.Equal("disk full", res.Message.Text);
		}

		[Fact]
		public void TheRecordingIsRestoredAndSavedThroughTheDataProvider() {
			_ctrl.Connect();
			var recorder = new Recorder();
			var res = _flow.Execute(new ExecutionParam {DataProvider = recorder, Recording = "earlier", Interactive = false});
			Assert.Equal("earlier", recorder.Restored);
			// Serialize's output ends up as the result's ExecutionRecording.
			Assert.Equal("recorded", res.ExecutionRecording);
		}
	}
}
