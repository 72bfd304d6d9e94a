using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Framework.Services
{
	/// <summary>
	/// Keeps the documents open in the host.
	/// </summary>
	public class DocumentManager : IDocumentManager
	{
		public event EventHandler<SingleEventArg<IDocument>> DocumentOpened = delegate{};
		public event EventHandler<SingleEventArg<IDocument>> DocumentClosed = delegate{};
		
		private List<IDocument> _documents = new List<IDocument>();
		
		/// <summary>
		/// Returns the open document with that id, or opens a new one.
		/// </summary>
		public IDocument Open(IDocumentId docId, IFile file) {
			var doc = Get(docId);
			if (doc == null) {
				doc = new Document(docId, file);
				_documents.Add(doc);
				DocumentOpened(this, new SingleEventArg<IDocument>(doc));
			}
			return doc;
		}
		
		public bool Close(IDocument doc) {
			if (!_documents.Remove(doc)) {
				return false;
			}
			if (Active == doc) {
				Active = null;
			}
			DocumentClosed(this, new SingleEventArg<IDocument>(doc));
			return true;
		}
		
		/// <summary>
		/// Only an open document can become the Active one.
		/// </summary>
		public bool Activate(IDocument doc) {
			if (!_documents.Contains(doc)) {
				return false;
			}
			Active = doc;
			return true;
		}
		
		public IDocument Get(IDocumentId docId) {
			return _documents.Find(doc => Equals(doc.Id, docId));
		}
		
		public IDocument Active {get; private set;}
		
		public bool IsFileReferenced(IFile file) {
			return _documents.Exists(doc => doc.IsFileReferenced(file));
		}
	}
}
