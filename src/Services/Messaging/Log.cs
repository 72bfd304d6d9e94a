using System;
using System.Collections.Generic;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Services.Messaging
{
	/// <summary>
	/// Messages kept with their keys in the order added.
	/// </summary>
	public class Log : CM.ILog
	{
		/// <summary>
		/// An empty log with the title given, whose messages are listed with their keys.
		/// </summary>
		public static Log CreateRestrictionLog(string title) {
			return new Log { Title = title, HasKey = true };
		}
		
		private List<Tuple<string, CM.IMessage>> _messages = new List<Tuple<string, CM.IMessage>>();
		
		/// <summary>
		/// Stores the message under an empty key.
		/// </summary>
		public void Add(CM.IMessage msg) {
			Add(string.Empty, msg);
		}
		public void Add(string key, CM.IMessage msg) {
			_messages.Add(Tuple.Create(key, msg));
		}
		public IList<Tuple<string, CM.IMessage>> Messages {
			get { return _messages.AsReadOnly(); }
		}
		
		public string Title {get; set;}
		public string Summary {get; set;}
		public bool HasKey {get; set;}
		public bool IsEmpty {
			get { return _messages.Count == 0; }
		}
	}
}
