/*
 * Declares the contracts an add-in uses to link a host application with a remote data store:
 * commands, events, documents, data controllers and file data. A host connector declares document
 * events, and its DocumentCreateEventHandler turns an IDocumentId and IFile into an IDocument. The
 * document manager opens, closes and looks up documents by that id. A controller manager keeps
 * named controllers, one of them Active, and each controller runs check-in, check-out, undo and
 * download on IFile values, returning Result and raising FileStatusChanged. IFileStatus pairs a
 * local IFile with its IRemoteFileVersion, for display and for the flags that say which operations
 * the file can join.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
    /// <summary>
    /// Members take the implicit values 0 to 3 in order, so Cancel is what an uninitialized
    /// ExitCode holds.
    /// </summary>
    public enum ExitCode
    {
        Cancel, NoNeed, OK, FAIL
    }

    public interface ICommand
    {
        string Id { get; }
        string Name { get; }
        string Tooltip { get; }
        string TooltipEx { get; }
        Icon TooltipIcon { get; }
        string AlternativeName { get; }
        Icon SmallIcon { get; }
        Icon BigIcon { get; }

        /// <summary>
        /// The parameter defaults to null, so a caller can run a command with no argument at all.
        /// </summary>
        Result Execute(ExecutionParam param = null);
    }

    [Flags]
    public enum Operations
    {
        /// <summary>
        /// None is zero, the value of an unset Operations; Enum.HasFlag(None) returns true for
        /// every value.
        /// </summary>
        None = 0x0,
        CheckIn = 0x1,
        CheckOut = 0x2,
        /// <summary>
        /// UndoCheckOut is not a bit of its own: 0x1 | 0x2 = 0x3. So (op &amp; Operations.CheckIn)
        /// != 0 is also true for UndoCheckOut, and HasFlag(UndoCheckOut) holds only when both bits
        /// are set. Compare with == when the exact operation matters.
        /// </summary>
        UndoCheckOut = CheckIn | CheckOut,
        /// <summary>
        /// Download takes the next free bit, so CheckOut | Download is 0x6 and stays distinct from
        /// UndoCheckOut's 0x3.
        /// </summary>
        Download = 0x4
    }

    /// <summary>
    /// doc and file default to null, so an event can be raised with only the root. When several
    /// handlers are subscribed, invoking the delegate directly returns only the last handler's
    /// bool.
    /// </summary>
    public delegate bool SystemEventHandler(Autodesk.DataManagement.Addin.Framework.Services.Root root,
                                            IDocument doc = null, IFile file = null);

    /// <summary>
    /// This handler returns the IDocument, so a subscriber builds the document from the host's id
    /// and file. With several subscribers, a direct invocation keeps only the last one's return
    /// value.
    /// </summary>
    public delegate IDocument DocumentCreateEventHandler(IDocumentId id, IFile file);
    public delegate bool FileEventHandler(IDocument doc, IFile file);
    public delegate bool DocumentEventHandler(IDocument doc);

    public interface IEventDispatcher
    {
        event SystemEventHandler SystemStarted;
        event SystemEventHandler SystemShuttingDown;
        event SystemEventHandler FileModified;
    }

    #region Application Interface

    /// <summary>
    /// Links the add-in to the host application: lifecycle, document, association and file events
    /// are declared here, along with file actions such as save, relocate, reopen, close and unlock.
    /// </summary>
    public interface IAppConnector
    {
        IFile GetActiveHost();

        event ApplicationEventHander ApplicationStarted;
        event ApplicationEventHander ApplicationShuttingDown;

        event DocumentCreateEventHandler DocumentOpened;
        event DocumentEventHandler DocumentClosing;
        event DocumentEventHandler DocumentActivated;

        event AssociationEventHander AssociationAdded;
        event AssociationEventHander AssociationRemoved;

        event FileEventHandler FileModified;
        event FileEventHandler FileSaved;

        bool IsFileSaved(IFile file);
        /// <summary>
        /// The out string lets an implementation return a reason beside the bool, and the two
        /// association lists give the parent and child context for the decision.
        /// </summary>
        bool IsFileEditable(IFile file,
                             IList<AssociationData> parentAssociationDataList,
                             IList<AssociationData> childAssociationDataList,
                             out string reason);     
   
        IList<IFile> GetDirectChildren(IFile parent);
        IList<string> GetRefIds(IFile parent, IList<IFile> children);

        void UpdateDocumentTitle();
        void UpdateDocumentTitle(IFile file);

        string SaveFile(IFile file);

        IFile RelocateFile(IFile file, string newLocation);
        bool FixPath(IFile parent, IList<IFile> children, IList<string> newPaths);
        void ReopenFile(IFile file, string newLocation);
        void OpenFile(string fullPathName);
        bool CloseFile(IFile file);
        bool CanUpdateProperties(IFile file);
        void UpdateProperties(IFile file);

        void SetProcessContext(IList<IFile> files);
        void ClearProcessContext();

        bool UnlockFile(IFile file);

        void ReloadFiles(IList<IFile> files);

        IFile PublishVisualization(IFile file);
    }

    public enum DataType
    {
        Text,
        Number,
        Boolean,
        Date,
    }

    public enum AssociationType
    {
        Dependency,
        Attachment,
        Visualization, //indicate that an output is generated for a visulization purpose
    }

    public interface IAssociation
    {
        IFile Parent { get; }
        IFile Child { get; }
        AssociationData Data { get; }
    }

    #endregion

    #region Document interface

    /// <summary>
    /// The host's id of a document; open documents are found by the id's Equals.
    /// </summary>
    public interface IDocumentId
    {
    }

    public interface IDocument
    {
        event EventHandler<SingleEventArg<IFile>> FileReferenced;
        event EventHandler<SingleEventArg<IFile>> FileDereferenced;

        IDocumentId Id { get; }

        IFile File { get; }

        IEnumerable<IFile> AllFiles { get; }

        bool AddAssociation(IAssociation ass);
        bool RemoveAssociation(IAssociation ass);

        /// <summary>
        /// GetChildren yields associations while GetParents yields bare files. Both default to
        /// direct links only, because recursive is false unless passed.
        /// </summary>
        IEnumerable<IAssociation> GetChildren(IFile file, bool recursive = false);
        IEnumerable<IFile> GetParents(IFile file, bool recursive = false);

        bool IsFileReferenced(IFile file);
    }

    /// <summary>
    /// Open takes both the id and the file, while Get needs only the id, so looking up an open
    /// document relies on the id's equality.
    /// </summary>
    public interface IDocumentManager
    {
        event EventHandler<SingleEventArg<IDocument>> DocumentOpened;
        event EventHandler<SingleEventArg<IDocument>> DocumentClosed;

        IDocument Open(IDocumentId docId, IFile file);
        bool Close(IDocument doc);

        bool Activate(IDocument doc);

        IDocument Get(IDocumentId docId);


        IDocument Active { get; }

        bool IsFileReferenced(IFile file);
    }

    #endregion

    #region Data Controller

    /// <summary>
    /// Controllers are keyed by string name. CreateAndActivate both creates a controller and makes
    /// it Active, and Active also has a setter for switching between existing ones.
    /// </summary>
    public interface IDataControllerManager
    {
        IDataController CreateAndActivate(string name);
        bool Destroy(string name);
        IDataController Get(string name);

        IDataController Active { get; set; }

        void DestroyAll();
    }

    public interface IDataController
    {
        event EventHandler ConnectionEstablished;
        event EventHandler ConnectionDestroyed;
        event EventHandler<SingleEventArg<FileOperation>> FileStatusChanged;

        /// <summary>
        /// Connect defaults its param to null and Disconnect defaults reconnectOption to true, so a
        /// bare Disconnect() passes true.
        /// </summary>
        Result Connect(ConnectParam param = null);
        Result Disconnect(bool reconnectOption = true);
        bool IsConnected { get; }
        IConnectInfo ConnectInfo { get; }
        IConnectInfo LastUsedConnectInfo { get; }
        string WorkingFolder { get; set; }
        IFolderMapping LibraryMappings { get; }

        bool IsVisualizationEnabled { get; }

        /// <summary>
        /// CheckIn and Download take optional params defaulting to null, while CheckOut and
        /// UndoCheckOut take only the file.
        /// </summary>
        Result CheckIn(IFile file, CheckInParam param = null);
        Result CheckOut(IFile file);
        Result UndoCheckOut(IFile file);
        Result Download(IFile file, DownloadParam param = null);
        void CleanupLocalMetaData(IFile file);

        IList<IList<IRemoteFileVersion>> GetLatestChildren(IList<IRemoteFileVersion> parents);
        IList<IRemoteAssociation> GetAsBuiltAssociations(IFile parent);


        IRemoteFileVersion GetLatestVersion(IFile file);
        IRemoteFileVersion GetConsumableVersion(IFile file);

        string ComputeLocalPath(IRemoteFileVersion file);
        string ComputeRemotePath(IFile file);

        /// <summary>
        /// Both overloads default refreshSession to true, so a status query asks for a refresh
        /// unless the caller passes false; doc is optional in both.
        /// </summary>
        IFileStatus GetFileStatus(IFile file, bool refreshSession = true, IDocument doc = null);
        IList<IFileStatus> GetFileStatus(IList<IFile> files, bool refreshSession = true, IDocument doc = null);
        IList<IFileIcon> GetAllFileIcons();

        bool StartOperation();
        bool RefreshOperation();
        bool EndOperation();

        bool IsSessionEnabled { get; set; }
        bool RefreshSession(IFile file, IDocument doc = null);
        /// <summary>
        /// A bare RefreshSession() binds to the collection overload, because only that one defaults
        /// its first parameter. RefreshSession(null) is ambiguous between IFile and
        /// IEnumerable&lt;IFile&gt; and needs a cast.
        /// </summary>
        bool RefreshSession(IEnumerable<IFile> files = null, IDocument doc = null);

        Messaging.ILog Log { get; set; }

        Options SystemOptions { get; set; }
    }

    public interface IConnectInfo
    {
        /// <summary>
        /// Session is typed object, so callers must cast it to whatever the connected
        /// implementation stores.
        /// </summary>
        object Session { get; }
    }


    public interface IFolderMapping
    {
        string MapToDestination(string source);
        string MapToSource(string destination);
    }

    /// <summary>
    /// Serialize produces a string that Deserialize takes back, so state round-trips through plain
    /// text.
    /// </summary>
    public interface IDataProvider
    {
        string Serialize();
        void Deserialize(string data);
    }

    #endregion

    #region Data Structures

    public interface IFileIcon
    {
        Icon Icon { get; }
        string StateId { get; }
        int SortOrder { get; }
        string Description { get; }
        string Tooltip { get; }
    }

    //The contextual information of a local file in its lifecycle mangement
    public interface IFileStatus
    {
        IFile File { get; }
        IRemoteFileVersion RemoteFile { get; }
        bool Exists { get; }
        bool Assessible { get; }
        string FullPathName { get; }

        /// <summary>
        /// The three CanParticipate flags match CheckIn, CheckOut and UndoCheckOut in Operations;
        /// Download has no flag here.
        /// </summary>
        bool CanParticipateCheckIn { get; }
        bool CanParticipateCheckOut { get; }
        bool CanParticipateUndoCheckOut { get; }
        bool CanLocalBeOverwritten { get; }

        string CheckOutPath { get; }
        string CheckOutMachine { get; }
        string CheckOutComment { get; }

        /// <summary>
        /// An int like IFile.Checksum and IRemoteFileVersion.Checksum, so the three can be compared
        /// directly.
        /// </summary>
        int LatestVersionChecksum { get; }

        bool IsLocalUnknown { get; }
        bool IsLocalModified { get; }
        string Modifier { get; }
        bool IsLocalTheLatest { get; }
        bool IsSameVersion(IRemoteFileVersion remote);
        bool IsSameMaster(IRemoteFileVersion remote);

        //Text to shown in the column 'Revision'
        string RevisionText { get; }
        string StateText { get; }
        string CategoryText { get; }

        //Notation for the above texts
        Font TextFont { get; }
        Color TextColor { get; }

        string Title { get; }

        /// <summary>
        /// parents defaults to null, so an icon can be requested without passing any parent
        /// statuses.
        /// </summary>
        IFileIcon GetIcon(IList<IFileStatus> parents = null);
    }
    #endregion
    #region data source

    public interface IRemoteEntity
    {
        string Id { get; }
    }

    /// <summary>
    /// Inherits Id from IRemoteEntity, so each version carries Id alongside MasterId and VersionId.
    /// </summary>
    public interface IRemoteFileVersion : IRemoteEntity
    {
        string MasterId { get; }
        string VersionId { get; }
        int VersionNumber { get; }
        int Checksum { get; }
        long Size { get; }
        bool OnSite { get; }
        string FullPathName { get; }
        bool CanParticipateCheckOut { get; }
    }

    public interface IRemoteAssociation
    {
        IRemoteFileVersion Parent { get; }
        IRemoteFileVersion Child { get; }
        AssociationData Data { get; }
    }

    public interface IFile
    {
        /// <summary>
        /// FullPathName is the only member of IFile with a setter; Path, Name and the rest are
        /// read-only.
        /// </summary>
        string FullPathName { get; set; }
        string Path { get; }
        string Name { get; }
        bool Exists { get; }
        int Checksum { get; }
        DateTime CreateTime { get; }
    }

    #endregion
}
