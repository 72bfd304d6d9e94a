/*
 * Tests how the root follows a host connector's reports, and how documents and the document
 * manager keep files, associations and the active document. The nested Host exposes the adaptor's
 * protected report methods, so a test can play host. All tests share Root.SharedInstance, so each
 * one removes its handlers and closes the documents it opened.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Xunit;

namespace Autodesk.DataManagement.Addin.Framework.Tests
{
	public class HostTests
	{
		/// <summary>
		/// A host that reports what the test tells it.
		/// </summary>
		class Host : AppConnectorAdaptor
		{
			/// <summary>
			/// Each method returns what the adaptor's report returns, that is, the listeners'
			/// answer.
			/// </summary>
			public bool Started() { return OnApplicationStarted(); }
			public bool ShuttingDown() { return OnApplicationShuttingDown(); }
			public IDocument Opened(IDocumentId id, IFile file) { return OnDocumentOpened(id, file); }
			public bool Closing(IDocument doc) { return OnDocumentClosing(doc); }
			public bool Activated(IDocument doc) { return OnDocumentActivated(doc); }
			public bool Added(IDocument doc, IAssociation ass) { return OnAssociationAdded(doc, ass); }
			public bool Removed(IDocument doc, IAssociation ass) { return OnAssociationRemoved(doc, ass); }
			public bool Modified(IDocument doc, IFile file) { return OnFileModified(doc, file); }
			public bool Saved(IDocument doc, IFile file) { return OnFileSaved(doc, file); }
		}

		Root _root = Root.SharedInstance;
		IFile _a = new TestFile("a"), _b = new TestFile("b"), _c = new TestFile("c"), _d = new TestFile("d");

		[Fact]
		public void RootFollowsTheReportsOfTheHost() {
			var host = new Host();
			_root.AppConnector = host;
			var heard = new List<string>();
			SystemEventHandler started = (root, doc, file) => { heard.Add("started"); return true; };
			// The started handler answers true and the modified handler false, and the host's
			// reports pass these answers back.
			SystemEventHandler modified = (root, doc, file) => { heard.Add("modified " + file.Name); return false; };
			_root.SystemStarted += started;
			_root.FileModified += modified;
			// The finally block unsubscribes from the shared root, so later tests do not write
			// into this list.
			try {
				Assert.True(host.Started());
				var id = new DocId();
				var doc = host.Opened(id, _a);
				Assert.Same(doc, _root.DocManager.Get(id));
				Assert.True(host.Activated(doc));
				Assert.Same(doc, _root.DocManager.Active);
				Assert.True(host.Added(doc, new Assoc(_a, _b)));
				Assert.True(_root.DocManager.IsFileReferenced(_b));
				// False because the modified handler returned false.
				Assert.False(host.Modified(doc, _b));
				// With an active controller, the save's answer comes from that controller's
				// RefreshSession.
				_root.DataCtrlManager.CreateAndActivate("host");
				Assert.True(host.Saved(doc, _b));
				Assert.True(host.Removed(doc, new Assoc(_a, _b)));
				Assert.False(_root.DocManager.IsFileReferenced(_b));
				Assert.True(host.Closing(doc));
				Assert.Null(_root.DocManager.Get(id));
				Assert.Null(_root.DocManager.Active);
				Assert.True(host.ShuttingDown());
				// Only the events with a subscriber here are recorded; shutting down passes as
				// true with nobody listening.
				Assert.Equal(new[] {"started", "modified b"}, heard);
			} finally {
				_root.SystemStarted -= started;
				_root.FileModified -= modified;
			}
		}

		[Fact]
		public void AHostWithNobodyListeningLetsItsReportsPass() {
			// This host is never given to the root, so nothing listens: boolean reports pass as
			// true and Opened yields no document.
			var host = new Host();
			Assert.True(host.Started());
			Assert.Null(host.Opened(new DocId(), _a));
			Assert.True(host.Saved(null, _a));
		}

		[Fact]
		public void ChildrenAndParentsAreFoundRecursivelyEachOnce() {
			var doc = _root.DocManager.Open(new DocId(), _a);
			// The associations form a cycle a>b>c>d>a plus a shortcut a>c, which tests that
			// recursion stops at associations already found.
			foreach (var ass in new[] {new Assoc(_a, _b), new Assoc(_a, _c), new Assoc(_b, _c), new Assoc(_c, _d), new Assoc(_d, _a)}) {
				doc.AddAssociation(ass);
			}
			Assert.Equal("a>b a>c", string.Join(" ", doc.GetChildren(_a)));
			// Trace: a>b leads to b>c, then c>d, then d>a; back at a, a>b is already found and a>c
			// is new, and from c, c>d is already found.
			Assert.Equal("a>b b>c c>d d>a a>c", string.Join(" ", doc.GetChildren(_a, true)));
			Assert.Equal(new[] {_a, _b}, doc.GetParents(_c));
			// Going up from c: a>c, then d>a, c>d, b>c, a>b; the parents a, d, c, b, a collapse to
			// a, d, c, b, and c counts as its own ancestor through the cycle.
			Assert.Equal(new[] {_a, _d, _c, _b}, doc.GetParents(_c, true));
			_root.DocManager.Close(doc);
		}

		[Fact]
		public void AFileIsReferencedOnceWhateverTheAssociationsRepeat() {
			var doc = _root.DocManager.Open(new DocId(), _a);
			var heard = new List<string>();
			doc.FileReferenced += (s, e) => heard.Add("+" + e.Value.Name);
			doc.FileDereferenced += (s, e) => heard.Add("-" + e.Value.Name);
			Assert.True(doc.AddAssociation(new Assoc(_a, _b)));
			// An association with the same Parent and Child counts as a duplicate even as a new
			// object, so it is refused without an event.
			Assert.False(doc.AddAssociation(new Assoc(_a, _b)));
			// b is already referenced, so no second +b is raised.
			Assert.True(doc.AddAssociation(new Assoc(_c, _b)));
			// The document's file comes first, then each parent and child in association order,
			// each once.
			Assert.Equal(new[] {_a, _b, _c}, doc.AllFiles);
			Assert.True(doc.RemoveAssociation(new Assoc(_a, _b)));
			Assert.False(doc.RemoveAssociation(new Assoc(_a, _b)));
			// b is still named by c>b, so no -b is raised until that last association goes.
			Assert.True(doc.IsFileReferenced(_b));
			Assert.True(doc.RemoveAssociation(new Assoc(_c, _b)));
			Assert.False(doc.IsFileReferenced(_b));
			Assert.Equal(new[] {"+b", "-b"}, heard);
			_root.DocManager.Close(doc);
		}

		[Fact]
		public void ClosingTheActiveDocumentLeavesNoneActive() {
			var docs = _root.DocManager;
			var heard = new List<IDocument>();
			docs.DocumentOpened += (s, e) => heard.Add(e.Value);
			docs.DocumentClosed += (s, e) => heard.Add(e.Value);
			var id = new DocId();
			var doc = docs.Open(id, _a);
			// Opening an id that is already open returns the existing document, ignores the new
			// file and raises no second event.
			Assert.Same(doc, docs.Open(id, _b));
			var other = docs.Open(new DocId(), _b);
			Assert.True(docs.Activate(doc));
			Assert.True(docs.Close(other));
			Assert.Same(doc, docs.Active);
			// A closed document is no longer open, so it can't be activated.
			Assert.False(docs.Activate(other));
			Assert.True(docs.Close(doc));
			Assert.Null(docs.Active);
			Assert.False(docs.Close(doc));
			// The opens and closes are heard in call order; the repeated open and the second close
			// of doc add nothing.
			Assert.Equal(new[] {doc, other, other, doc}, heard);
		}
	}
}
