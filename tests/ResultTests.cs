using System;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Xunit;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Tests
{
	public class ResultTests
	{
		[Fact]
		public void OnlyOkCountsAsSuccess() {
			// Result converts implicitly to bool, and the assertions show that only OK converts to
			// true, while FAIL and NoNeed convert to false.
			Assert.True(new Result(true));
			Assert.Equal(ExitCode.FAIL, new Result(false).Code);
			Assert.False(new Result(false));
			Assert.False(new Result(ExitCode.NoNeed));
			// An ExitCode left uninitialised reads as Cancel.
			Assert.Equal(ExitCode.Cancel, default(ExitCode));
		}

		[Fact]
		public void ErrorCodeIsTheExplicitOneElseTheExceptionsElseEmpty() {
			var exception = new InvalidOperationException("save failed", new Exception("1013"));
			// With no explicit code, the error code here is taken from the inner exception's
			// message, "1013".
			Assert.Equal("1013", new Result(exception).ErrorCode);
			// An explicit code wins over the exception's code: "42" rather than "1013".
			Assert.Equal("42", new Result(ExitCode.FAIL, null, exception, "42").ErrorCode);
			Assert.Equal(string.Empty, new Result(new Exception("no code")).ErrorCode);
			Assert.Equal(string.Empty, new Result(false).ErrorCode);
		}

		[Fact]
		public void MessageAndTextComeFromTheException() {
			var res = new Result(new Exception("1013"));
			Assert.Equal(CM.Type.Error, res.Message.Type);
			Assert.Equal("1013", res.Message.Text);
			res.ExecutionRecording = "step 2";
			// The expected text is the code and error code joined by a comma, then the recording,
			// the message text, and the exception, with each followed by a newline.
			Assert.Equal(string.Join(Environment.NewLine, "FAIL,1013", "step 2", "1013", res.Exception.ToString(), string.Empty), res.ToString());
			// A success with no error code, recording, or exception reduces to "OK," plus a single
			// newline.
			Assert.Equal("OK," + Environment.NewLine, new Result(true).ToString());
		}
	}
}
