using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Framework.Services
{
	/// <summary>
	/// A document open in the host: its file and the associations among the files it references.
	/// </summary>
	public class Document : IDocument
	{
		public event EventHandler<SingleEventArg<IFile>> FileReferenced = delegate{};
		public event EventHandler<SingleEventArg<IFile>> FileDereferenced = delegate{};
		
		private List<IAssociation> _associations = new List<IAssociation>();
		
		public Document(IDocumentId id, IFile file) {
			Id = id;
			File = file;
		}
		
		public IDocumentId Id {get; private set;}
		
		public IFile File {get; private set;}
		
		/// <summary>
		/// The document's file and every file its associations name, each once.
		/// </summary>
		public IEnumerable<IFile> AllFiles {
			get { return new[] {File}.Concat(_associations.SelectMany(ass => new[] {ass.Parent, ass.Child})).Distinct().ToList(); }
		}
		
		/// <summary>
		/// Associations are the same when their Parent and Child are.
		/// </summary>
		private int IndexOf(IAssociation ass) {
			return _associations.FindIndex(a => Equals(a.Parent, ass.Parent) && Equals(a.Child, ass.Child));
		}
		
		public bool AddAssociation(IAssociation ass) {
			if (IndexOf(ass) >= 0) {
				return false;
			}
			bool referenced = IsFileReferenced(ass.Child);
			_associations.Add(ass);
			if (!referenced) {
				FileReferenced(this, new SingleEventArg<IFile>(ass.Child));
			}
			return true;
		}
		
		public bool RemoveAssociation(IAssociation ass) {
			int index = IndexOf(ass);
			if (index < 0) {
				return false;
			}
			_associations.RemoveAt(index);
			if (!IsFileReferenced(ass.Child)) {
				FileDereferenced(this, new SingleEventArg<IFile>(ass.Child));
			}
			return true;
		}
		
		public IEnumerable<IAssociation> GetChildren(IFile file, bool recursive = false) {
			var found = new List<IAssociation>();
			Collect(file, recursive, ass => ass.Parent, ass => ass.Child, found);
			return found;
		}
		
		public IEnumerable<IFile> GetParents(IFile file, bool recursive = false) {
			var found = new List<IAssociation>();
			Collect(file, recursive, ass => ass.Child, ass => ass.Parent, found);
			return found.Select(ass => ass.Parent).Distinct().ToList();
		}
		
		/// <summary>
		/// Adds the associations whose 'from' end is the file, each once, and with recursive those
		/// reached from their 'to' end.
		/// </summary>
		private void Collect(IFile file, bool recursive, Func<IAssociation, IFile> from, Func<IAssociation, IFile> to, List<IAssociation> found) {
			foreach (var ass in _associations) {
				if (Equals(from(ass), file) && !found.Contains(ass)) {
					found.Add(ass);
					if (recursive) {
						Collect(to(ass), true, from, to, found);
					}
				}
			}
		}
		
		public bool IsFileReferenced(IFile file) {
			return AllFiles.Contains(file);
		}
	}
}
