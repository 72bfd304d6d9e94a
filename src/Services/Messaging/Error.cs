using System;
using Autodesk.DataManagement.Addin.Framework.Currency;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Services.Messaging
{
	/// <summary>
	/// An error message; its text is the exception's message.
	/// </summary>
	public class Error : CM.IMessage
	{
		public Error(Exception exception) : this(null, exception, CM.Origin.Unknown) {}
		
		/// <summary>
		/// A null text takes the exception's message.
		/// </summary>
		protected Error(string text, Exception exception, CM.Origin origin) {
			Text = text ?? exception.Message;
			Exception = exception;
			Origin = origin;
		}
		
		public Exception Exception {get; private set;}
		public CM.Origin Origin {get; private set;}
		public CM.Type Type {get {return CM.Type.Error;}}
		public Operations Operation {get {return Operations.None;}}
		public string Text {get; private set;}
		
		public override string ToString() {
			return Text;
		}
	}
	
	/// <summary>
	/// An error raised by the add-in itself rather than the server.
	/// </summary>
	public class LocalError : Error
	{
		public LocalError(string text, Exception exception) : base(text, exception, CM.Origin.Local) {}
	}
}
