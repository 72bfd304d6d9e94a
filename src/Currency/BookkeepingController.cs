/*
 * This is an in-memory IDataController that simulates the check-in/check-out model without any
 * server. Each IFile's state is kept in a dictionary, and files not in it count as not controlled.
 * Connect and Disconnect only flip IsConnected and raise events. CheckIn, CheckOut and
 * UndoCheckOut refuse to work while disconnected, move a file between states and raise
 * FileStatusChanged with a fresh status snapshot. Most remote queries return null or empty values,
 * and Download only reports success. A single flag lets one operation be open at a time between
 * StartOperation and EndOperation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.DataManagement.Addin.Framework.Services;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	/// <summary>
	/// This data controller conforms to the check-in / checkout model.
	/// Only one user can own the write access at one time.
	/// </summary>
	public class BookkeepingController : IDataController
	{
		/// <summary>
		/// The events start with empty delegates, so they can be raised without a null check even
		/// when nobody subscribes.
		/// </summary>
		public event EventHandler ConnectionEstablished = delegate{};
		public event EventHandler ConnectionDestroyed = delegate{};
		public event EventHandler<SingleEventArg<FileOperation>> FileStatusChanged = delegate{};

		#region file status implementation
		/// <summary>
		/// The transitions are: NotControlled or CheckedOut goes to CheckedIn by CheckIn, CheckedIn
		/// goes to CheckedOut by CheckOut, and CheckedOut goes back to CheckedIn by UndoCheckOut.
		/// </summary>
		private enum State { NotControlled, CheckedIn, CheckedOut }
		/// <summary>
		/// The key is the IFile itself, so lookups depend on that type's equality. Entries are
		/// never removed.
		/// </summary>
		private Dictionary<IFile, State>  _fileStatus = new Dictionary<IFile, State>();

		/// <summary>
		/// This is a snapshot: the state is copied at creation, so later transitions do not change
		/// an existing instance.
		/// </summary>
		class FileStatus : IFileStatus
		{
			private State _state;
			private IFile _file;
			public FileStatus(IFile file, State state) {
				_state = state;
				_file = file;
			}
			public IFile File { get { return _file; } }
            public IRemoteFileVersion RemoteFile { get { return null; } }
            
            public bool Exists { get { return _state != State.NotControlled; } }
            public bool Assessible { get { return true; } }
            public string FullPathName { get { return string.Empty; } }
			/// <summary>
			/// The CanParticipate flags mirror the transitions, so each one is true exactly when
			/// the matching operation would change the state.
			/// </summary>
			public bool CanParticipateCheckIn { get {return _state == State.NotControlled || _state == State.CheckedOut;}}
			public bool CanParticipateCheckOut { get {return _state == State.CheckedIn;}}
			public bool CanParticipateUndoCheckOut { get {return _state == State.CheckedOut;}}
			public bool CanLocalBeOverwritten { get { return true; }}
			public string CheckOutPath { get { return null; } }
			public string CheckOutMachine { get { return null; } }
			public string CheckOutComment { get { return string.Empty; } }
			
			public int LatestVersionChecksum { get {return 0;} }

			public bool IsLocalUnknown { get { return false; } }
			public bool IsLocalModified { get { return false; } }
			public string Modifier { get { return string.Empty; } }
			public bool IsLocalTheLatest { get { return false; } }

			public bool IsSameVersion(IRemoteFileVersion remote) { return false; }
            public bool IsSameMaster(IRemoteFileVersion remote) { return false; }
            
			public string RevisionText { get { return string.Empty; } }
            public string StateText { get { return string.Empty; } }
            public string CategoryText { get { return string.Empty; } }            

			public Icon Icon { get { return null; } }
			public Font TextFont { get { return null;}}
			public Color TextColor { get { return Color.Empty; } }
			/// <summary>
			/// Both Tooltip and Title show the raw enum name, such as "CheckedOut".
			/// </summary>
			public string Tooltip { get { return _state.ToString(); } }
			public string Title { get { return _state.ToString(); } }
			public IFileIcon GetIcon(IList<IFileStatus> parents = null) { return null; } 			
		}
		#endregion
		
		#region IDataController
		/// <summary>
		/// The param is ignored and the call always succeeds. ConnectionEstablished is raised again
		/// even if the controller was already connected.
		/// </summary>
		public Result Connect(ConnectParam param = null) {
			IsConnected = true;
			ConnectionEstablished(this, EventArgs.Empty);
			return new Result(true);
		}
		/// <summary>
		/// reconnectOption is ignored. Recorded file states survive a disconnect and become visible
		/// again after reconnecting.
		/// </summary>
		public Result Disconnect(bool reconnectOption = true) {
			IsConnected = false;
			ConnectionDestroyed(this, EventArgs.Empty);
			return new Result(true);
		}
		public bool IsConnected { get; private set; }
		#endregion
		
		#region IConnectInfo
		public IConnectInfo ConnectInfo { get {return null;} }
		public IConnectInfo LastUsedConnectInfo { get {return null;}}
		
		public string WorkingFolder {
			// The path is fixed as a "VaultTest" folder under the user's Personal folder.
			// Assignments are discarded.
			get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "VaultTest"); }
			set { }
		}
		
		public IFolderMapping LibraryMappings { get {return null;} }
		public bool IsVisualizationEnabled {get{return true;}}
        #endregion
        
        #region communication
		/// <summary>
		/// The param is ignored. A file that is not controlled or is checked out becomes CheckedIn;
		/// a file that is already checked in returns NoNeed and raises no event.
		/// </summary>
		public Result CheckIn(IFile file, CheckInParam param) {
			if (!IsConnected)
				return new Result(false);
			
			if (GetFileState(file) != State.CheckedIn) {
				_fileStatus[file] = State.CheckedIn;
				OnFileStatusChanged(file, Operations.CheckIn);
				return new Result(true);
			} else {
				return new Result(ExitCode.NoNeed);
			}
		}
		/// <summary>
		/// A file that was never checked in fails with a plain FAIL, not NoNeed, because only
		/// CheckedIn can move to CheckedOut.
		/// </summary>
		public Result CheckOut(IFile file) {
			if (!IsConnected)
				return new Result(false);
			
			if (GetFileState(file) == State.CheckedIn) {
				_fileStatus[file] = State.CheckedOut;
				OnFileStatusChanged(file, Operations.CheckOut);
				return new Result(true);
			} else if (GetFileState(file) == State.CheckedOut) {
				return new Result(ExitCode.NoNeed);
			} else {
				return new Result(false);
			}
		}
		
		/// <summary>
		/// The checks mirror CheckOut: only CheckedOut moves, CheckedIn gives NoNeed, and a file
		/// that is not controlled fails.
		/// </summary>
		public Result UndoCheckOut(IFile file) {
			if (!IsConnected)
				return new Result(false);
			
			if (GetFileState(file) == State.CheckedOut) {
				_fileStatus[file] = State.CheckedIn;
				OnFileStatusChanged(file, Operations.UndoCheckOut);
				return new Result(true);
			} else if (GetFileState(file) == State.CheckedIn) {
				return new Result(ExitCode.NoNeed);
			} else {
				return new Result(false);
			}
		}
		
		/// <summary>
		/// Nothing is transferred; the success result only lets download workflows proceed.
		/// </summary>
		public Result Download(IFile file, DownloadParam param) {return new Result(true);}
		public void CleanupLocalMetaData(IFile file) {}
		
		public IList<IList<IRemoteFileVersion>> GetLatestChildren(IList<IRemoteFileVersion> parents) { return null; }
        public IList<IRemoteAssociation> GetAsBuiltAssociations(IFile parent) { return null; }
		public IRemoteFileVersion GetLatestVersion(IFile file) {return null;}
		public IRemoteFileVersion GetConsumableVersion(IFile file) {return null;}
		
		public string ComputeLocalPath(IRemoteFileVersion file) {return string.Empty;}
		public string ComputeRemotePath(IFile file) {return string.Empty;}
        #endregion
        
        #region session operation
        /// <summary>
        /// While disconnected, every file reports NotControlled whatever state is recorded.
        /// refreshSession and doc are unused.
        /// </summary>
        public IFileStatus GetFileStatus(IFile file, bool refreshSession = true, IDocument doc = null) {
           	return new FileStatus(file, IsConnected? GetFileState(file): State.NotControlled);
        }
        /// <summary>
        /// The result is a read-only list with one status per input file, in input order. A null
        /// list throws at the foreach.
        /// </summary>
        public IList<IFileStatus> GetFileStatus(IList<IFile> files, bool refreshSession = true, IDocument doc = null) {
        	List<IFileStatus> res = new List<IFileStatus>();
        	foreach (var file in files) {
        		res.Add(GetFileStatus(file, refreshSession, doc));
        	}
        	return res.AsReadOnly();
        }
               
        public IList<IFileIcon> GetAllFileIcons() {return null;}
        
   		/// <summary>
   		/// The flag does not nest: a second StartOperation before EndOperation returns false and
   		/// leaves the flag set.
   		/// </summary>
   		public bool StartOperation() {
			if (_operationInProgress) {
				return false;
			}
			_operationInProgress = true;
			return true;
		}
		/// <summary>
		/// Nothing is refreshed; the call only reports whether an operation is open.
		/// </summary>
		public bool RefreshOperation() {
			return _operationInProgress;
		}
		/// <summary>
		/// Returns false when no operation was open, so a call without a matching Start can be
		/// detected.
		/// </summary>
		public bool EndOperation() {
			if (_operationInProgress) {
				_operationInProgress = false;
				return true;
			} else {
				return false;
			}
		}
		private bool _operationInProgress;
		
		public bool IsSessionEnabled { get; set; }
		public bool RefreshSession(IFile file, IDocument doc = null) {return true;}
        public bool RefreshSession(IEnumerable<IFile> files = null, IDocument doc = null) {return true;}
        #endregion
        
        
		public CM.ILog Log {get;set;}
		public Configuration.Options SystemOptions {get; set;}
		
		/// <summary>
		/// Tells the listeners the file's new status after an operation changed it.
		/// </summary>
		private void OnFileStatusChanged(IFile file, Operations operation) {
			// The status is built after the dictionary update, so listeners see the new state. It
			// is taken with refreshSession false.
			FileStatusChanged(this, new SingleEventArg<FileOperation>(new FileOperation { File = file, Status = GetFileStatus(file, false), Operation = operation }));
		}
		
		/// <summary>
		/// A missing key makes the indexer throw KeyNotFoundException, and a null key throws
		/// ArgumentNullException. Both are caught and mapped to NotControlled.
		/// </summary>
		private State GetFileState(IFile file) {
			try {
				return _fileStatus[file];
			} catch {
				return State.NotControlled;
			}
		}
	}
}
