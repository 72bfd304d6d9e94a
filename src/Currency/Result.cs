/*
 * A Result carries the outcome of an operation: an exit code plus an optional message, exception,
 * error code, log, recording and processed files. The implicit bool conversion lets callers write
 * if (res), which is true only for ExitCode.OK. When ErrorCode and Message are not set explicitly,
 * they are derived from the exception on each read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	/// <summary>
	/// Result of an operation.
	/// </summary>
	public class Result
	{
		public Result(ExitCode code, CM.IMessage msg = null, Exception exp = null,  string errCode = null) {
			Code = code;
			Message = msg;
			Exception = exp;
			ErrorCode = errCode;
		}
		/// <summary>
		/// Result(true) gives OK and Result(false) gives FAIL.
		/// </summary>
		public Result(bool res) : this(res? ExitCode.OK:ExitCode.FAIL) {}
		public Result(Exception ex) : this(ExitCode.FAIL, null, ex) {}
		
		/// <summary>
		/// Converting a null Result throws a NullReferenceException here.
		/// </summary>
		public static implicit operator bool (Result res) {
			return res.Succeeded;
        }
		
		/// <summary>
		/// Only OK counts as success; NoNeed, as returned by CheckOut on a file that is already
		/// checked out, converts to false.
		/// </summary>
		public bool Succeeded {
			get {	
				return Code == ExitCode.OK;
			}
		}
		
		public ExitCode Code {get; private set;}
		
		public Exception Exception {get; set;}
		
		private string _errorCode;
		public string ErrorCode {
			get {
				// A non-empty explicit code wins. Otherwise the code is parsed from Exception, or
				// is empty when there is none.
				if (string.IsNullOrEmpty(_errorCode)) {
					if (Exception == null) {
						return string.Empty;
					} else {
						return Autodesk.DataManagement.Client.Framework.Library.ExceptionParser.GetErrorCode(Exception);
					}
				} else {
					return _errorCode;
				}
			}
			set {
				_errorCode = value;
			}
		}
        
        private CM.IMessage _message;
        public CM.IMessage Message {
			get {
				// Without an explicit message, a new Error wrapping the exception is built on
				// every read; it is not cached.
				return _message ?? (Exception == null ? null : new Error(Exception));
			}
			set {
				_message = value;
			}
		}
		
		public CM.ILog MessageLog {
			get; set;
        }
		
		public string ExecutionRecording {
			get; set;
		}
		
		public IList<IFileStatus> ProcessedFiles {
			get; set;
		}

        public override string ToString()
        {
	        // The first line is "Code,ErrorCode", for example "FAIL," when no code is known. The
	        // recording, message and exception follow on their own lines when present.
	        StringBuilder sb = new StringBuilder(Code.ToString()).Append(",").Append(ErrorCode).Append(Environment.NewLine);
	        if (!string.IsNullOrEmpty(ExecutionRecording)) {
		        sb.Append(ExecutionRecording).Append(Environment.NewLine);
	        }
	        if (Message != null) {
	        	sb.Append(Message).Append(Environment.NewLine);
	        }
	        if (Exception != null) {
	        	sb.Append(Exception).Append(Environment.NewLine);
	        }
	        return sb.ToString();
        }
	}
}
