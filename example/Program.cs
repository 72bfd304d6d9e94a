/*
 * Runs the framework from the command line. Each argument becomes a file on disk, and a host
 * connector is joined to the shared root. Through the connector's reports, the root opens a
 * document on the first file, gives it the other files as children and activates it. Main then
 * lists the active document's files. Last, it runs a check-in workflow twice, before and after
 * connecting a newly created data controller, and prints each file's status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;

namespace Example
{
	/// <summary>
	/// A file on disk.
	/// </summary>
	class DiskFile : IFile
	{
		public DiskFile(string path) {
			// GetFullPath resolves a relative argument against the current directory, so Path and
			// Name always split an absolute path.
			FullPathName = System.IO.Path.GetFullPath(path);
		}
		public string FullPathName {get; set;}
		public string Path {get {return System.IO.Path.GetDirectoryName(FullPathName);}}
		public string Name {get {return System.IO.Path.GetFileName(FullPathName);}}
		public bool Exists {get {return File.Exists(FullPathName);}}
		/// <summary>
		/// Folds the bytes as sum * 31 + b, starting at 17; for the bytes 1, 2 that is 17 * 31 + 1
		/// = 528, then 528 * 31 + 2 = 16370. A missing file gives 0.
		/// </summary>
		public int Checksum {get {return Exists ? File.ReadAllBytes(FullPathName).Aggregate(17, (sum, b) => sum * 31 + b) : 0;}}
		public DateTime CreateTime {get {return File.GetCreationTime(FullPathName);}}
	}
	
	/// <summary>
	/// Stand-in for the host application: it starts, opens a document on the first file, adds the
	/// other files to it as children and activates it.
	/// </summary>
	class Host : AppConnectorAdaptor
	{
		class DocumentId : IDocumentId {}
		
		class Association : IAssociation
		{
			public IFile Parent {get; set;}
			public IFile Child {get; set;}
			public AssociationData Data {get {return new AssociationData();}}
		}
		
		public void OpenDocument(IList<IFile> files) {
			OnApplicationStarted();
			// Main has already refused an empty argument list, so files[0] exists; the returned
			// document is the one the root's listener opened.
			var doc = OnDocumentOpened(new DocumentId(), files[0]);
			foreach (var child in files.Skip(1)) {
				// Each later file becomes a child of the first, which is how it shows up in the
				// document's AllFiles.
				OnAssociationAdded(doc, new Association {Parent = files[0], Child = child});
			}
			// Main reads the document back through DocManager.Active, so activating it is
			// required, not optional.
			OnDocumentActivated(doc);
		}
	}
	
	/// <summary>
	/// Checks in its target files through the active data controller.
	/// </summary>
	class CheckInWorkflow : Workflow
	{
		public override string Name {get {return "Check in";}}
		
		protected override Result Run() {
			var res = new Result(true);
			// Stops at the first FAIL and returns that file's result; with no target files the
			// starting Result(true) is returned unchanged.
			foreach (var file in Param.TargetFiles) {
				res = DataController.CheckIn(file);
				if (res.Code == ExitCode.FAIL) {
					break;
				}
			}
			return res;
		}
	}
	
	static class Program
	{
		static int Main(string[] args) {
			if (args.Length == 0) {
				Console.Error.WriteLine("usage: Example FILE [FILE...]");
				return 2;
			}
			var files = args.Select(name => (IFile)new DiskFile(name)).ToList();
			var root = Root.SharedInstance;
			var host = new Host();
			// Setting the connector is what subscribes the root's handlers, so it has to happen
			// before OpenDocument raises any report.
			root.AppConnector = host;
			host.OpenDocument(files);
			Console.WriteLine("Files of the active document:");
			foreach (var file in root.DocManager.Active.AllFiles) {
				Console.WriteLine("  " + file.FullPathName);
			}
			
			var controller = root.DataCtrlManager.CreateAndActivate("example");
			var workflow = new CheckInWorkflow {Interactive = false};
			workflow.Param.TargetFiles = files;
			// The controller is not yet connected, and a disconnected controller fails a check-in,
			// so this run stops at the first file.
			Console.Write("Check-in before connecting: " + workflow.Execute());
			controller.Connect();
			Console.Write("Check-in after connecting: " + workflow.Execute());
			foreach (var file in files) {
				Console.WriteLine(file.Name + ": " + controller.GetFileStatus(file).Title);
			}
			return 0;
		}
	}
}
