/*
 * These are delegate types for host-application events, the AssociationOptions selector, a base
 * IAppConnector with permissive defaults, and an exception that carries a numeric host code.
 * AppConnectorAdaptor answers every query as if the host were idle and cooperative, and it treats
 * every modification as a no-op or a success. Subclasses override what the host really supports.
 * They raise events through the protected helpers, which treat the absence of subscribers as
 * approval.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	#region application events
	public delegate bool ApplicationEventHander();
	#endregion
	
	#region association events
	public delegate bool AssociationEventHander(IDocument doc, IAssociation ass);
	#endregion
	
	#region association options
	/// <summary>
	/// Despite [Flags], the values run 0 to 6 instead of being powers of two, so several of them
	/// share bits. For example, RelatedDocuments (5) has the bits of ImmediateChildren (1) and
	/// RecursiveParents (4), which makes bitwise tests ambiguous while equality tests stay exact.
	/// </summary>
	[Flags]
	public enum AssociationOptions
	{
		None = 0,
		ImmediateChildren = 1,
		RecursiveChildren = 2,
		ImmediateParents = 3,
		RecursiveParents = 4,
		RelatedDocuments = 5,
		Attachment = 6,
	}
	#endregion
	
	/// <summary>
	/// Connector to the host
	/// </summary>
	public class AppConnectorAdaptor : IAppConnector
	{
		#region query
		/// <summary>
		/// By default there is no active file, every file counts as saved and editable, and reason
		/// is set to null.
		/// </summary>
		public virtual IFile GetActiveHost () {return null;}
		public virtual bool IsFileSaved (IFile file) {return true;}
		public virtual bool IsFileEditable (IFile file, IList<AssociationData> parentAssociationDataList, IList<AssociationData> childAssociationDataList, out string reason) {reason = null; return true;}
		/// <summary>
		/// Both child queries return null rather than an empty list, so callers must handle null.
		/// </summary>
		public virtual IList<IFile> GetDirectChildren (IFile parent) { return null;}
		public virtual IList<string> GetRefIds (IFile parent, IList<IFile> children) { return null; }
		#endregion
		
		#region modify
		public virtual void UpdateDocumentTitle () {}
		public virtual void UpdateDocumentTitle (IFile file) {}

		/// <summary>
		/// SaveFile and RelocateFile return null and change nothing.
		/// </summary>
		public virtual string SaveFile (IFile file) { return null; }
        public virtual IFile RelocateFile (IFile file, string newLocation) { return null; }
        
       	/// <summary>
       	/// FixPath returns false, meaning no paths were fixed.
       	/// </summary>
       	public virtual bool FixPath(IFile parent, IList<IFile> children, IList<string> newPaths) {return false;}
  
        
        public virtual void ReopenFile (IFile file, string newLocation) {}
        public virtual void OpenFile	(string fullPathName) {}
        /// <summary>
        /// CloseFile reports success without closing anything.
        /// </summary>
        public virtual bool CloseFile (IFile file) {return true;}
        
        public virtual bool CanUpdateProperties(IFile file) { return true; }
		public virtual void UpdateProperties(IFile file){}
		#endregion
		
		#region batch operations
		/// <summary>
		/// Batch hooks do nothing, and UnlockFile reports success.
		/// </summary>
		public virtual void SetProcessContext(IList<IFile> files) {}
		public virtual void ClearProcessContext() {}
		
		public virtual bool UnlockFile(IFile file) {return true;}
		
		public virtual void ReloadFiles(IList<IFile> files) {}
        #endregion
        
        #region visualization
        /// <summary>
        /// Publishing produces no visualization file.
        /// </summary>
        public virtual IFile PublishVisualization(IFile file) {return null;}
        #endregion
		
		#region events
		/// <summary>
        /// application-wide events
        /// </summary>
        public event ApplicationEventHander ApplicationStarted;
        public event ApplicationEventHander ApplicationShuttingDown;

        /// <summary>
        /// document-level events.
        /// </summary>
        public event DocumentCreateEventHandler DocumentOpened;
        public event DocumentEventHandler DocumentClosing;
        public event DocumentEventHandler DocumentActivated;

        /// <summary>
        /// association events
        /// </summary>
        public event AssociationEventHander AssociationAdded;
        public event AssociationEventHander AssociationRemoved;

        /// <summary>
        /// document/file events
        /// </summary>
        public event FileEventHandler FileModified;
        public event FileEventHandler FileSaved;
        
        
        // Helpers to trigger event; with nobody listening a bool helper returns true and
        // OnDocumentOpened returns null.

        // APPLICATION EVENTS HELPERS
        protected bool OnApplicationStarted () { return ApplicationStarted == null || ApplicationStarted(); }

        /// <summary>
        /// When several handlers subscribe, invoking the delegate returns only the last handler's
        /// result, so an earlier false is lost.
        /// </summary>
        protected bool OnApplicationShuttingDown () { return ApplicationShuttingDown == null || ApplicationShuttingDown();}
        
        // DOCUMENT EVENTS HELPERS
        protected IDocument OnDocumentOpened(IDocumentId id, IFile file) { return DocumentOpened == null ? null : DocumentOpened(id, file); }
        protected bool OnDocumentClosing (IDocument doc) { return DocumentClosing == null || DocumentClosing(doc);}
        protected bool OnDocumentActivated(IDocument doc){ return DocumentActivated == null || DocumentActivated(doc);}

        // ASSOCIATION EVENTS
        protected bool OnAssociationAdded (IDocument doc, IAssociation ass) { return AssociationAdded == null || AssociationAdded(doc, ass); }
        protected bool OnAssociationRemoved (IDocument doc, IAssociation ass) { return AssociationRemoved == null || AssociationRemoved(doc, ass);}

        // FILE EVENTS
        protected bool OnFileModified (IDocument doc, IFile file) { return FileModified == null || FileModified(doc, file); }
        protected bool OnFileSaved (IDocument doc, IFile file) { return FileSaved == null || FileSaved(doc, file); }
		#endregion
	}

	public class HostException : Exception
	{
		/// <summary>
		/// The host's numeric code is kept alongside the message for callers that inspect it.
		/// </summary>
		public HostException(string msg, long code) : base(msg)
		{
			Code = code;
		}
		public long Code {get; private set;}
	}
}
