using System;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Xunit;

// The tests share Root.SharedInstance and the dialogs of one display, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Autodesk.DataManagement.Addin.Framework.Tests
{
	/// <summary>
	/// A file known by its name alone.
	/// </summary>
	class TestFile : IFile
	{
		public TestFile(string name) {
			FullPathName = name;
		}
		public string FullPathName {get; set;}
		public string Path {get {return string.Empty;}}
		public string Name {get {return FullPathName;}}
		public bool Exists {get {return false;}}
		public int Checksum {get {return 0;}}
		public DateTime CreateTime {get {return DateTime.MinValue;}}
	}

	class DocId : IDocumentId {}

	class Assoc : IAssociation
	{
		public Assoc(IFile parent, IFile child) {
			Parent = parent;
			Child = child;
		}
		public IFile Parent {get; private set;}
		public IFile Child {get; private set;}
		public AssociationData Data {get {return null;}}
		public override string ToString() {
			return Parent.Name + ">" + Child.Name;
		}
	}
}
