/*
 * Holds the framework's shared services, each created once per Root, and hands out one lazily
 * created shared instance. Setting AppConnector wires the host's reports into these services.
 * Start and shutdown raise the root's own events, and document and association reports go to the
 * document manager and the documents. File modifications are re-raised, and saves refresh the
 * active controller's session.
 */
using System;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Framework.Services
{
	/// <summary>
	/// The framework's shared services.
	/// </summary>
	public class Root : IEventDispatcher
	{
		private static Root _sharedInstance;
		public static Root SharedInstance {
			// Created on first read and reused afterwards, so every caller of SharedInstance,
			// tests included, sees the same services.
			get { return _sharedInstance ?? (_sharedInstance = new Root()); }
		}
		
		public Root() {
			Options = new Options();
			DataCtrlManager = new DataControllerManager();
			DocManager = new DocumentManager();
		}
		
		public Options Options {get; private set;}
		public IDataControllerManager DataCtrlManager {get; private set;}
		public IDocumentManager DocManager {get; private set;}
		
		#region IEventDispatcher
		public event SystemEventHandler SystemStarted;
		public event SystemEventHandler SystemShuttingDown;
		public event SystemEventHandler FileModified;
		
		/// <summary>
		/// True when nobody listens.
		/// </summary>
		private bool Raise(SystemEventHandler handler, IDocument doc = null, IFile file = null) {
			// A multicast delegate returns its last handler's value; with no handler the report
			// passes as true, while a handler returning false makes it false.
			return handler == null || handler(this, doc, file);
		}
		#endregion
		
		private IAppConnector _appConnector;
		/// <summary>
		/// The host's connector; setting it joins its events to the documents, the active data
		/// controller and this root's own events.
		/// </summary>
		public IAppConnector AppConnector {
			get { return _appConnector; }
			set {
				_appConnector = value;
				// A null connector only clears the field; nothing is subscribed.
				if (value == null) {
					return;
				}
				value.ApplicationStarted += () => Raise(SystemStarted);
				value.ApplicationShuttingDown += () => Raise(SystemShuttingDown);
				value.DocumentOpened += DocManager.Open;
				value.DocumentClosing += DocManager.Close;
				value.DocumentActivated += DocManager.Activate;
				value.AssociationAdded += (doc, ass) => doc.AddAssociation(ass);
				value.AssociationRemoved += (doc, ass) => doc.RemoveAssociation(ass);
				value.FileModified += (doc, file) => Raise(FileModified, doc, file);
				// Without an active controller a save counts as passing; otherwise the answer is
				// whatever RefreshSession returns.
				value.FileSaved += (doc, file) => DataCtrlManager.Active == null || DataCtrlManager.Active.RefreshSession(file, doc);
			}
		}
	}
}
