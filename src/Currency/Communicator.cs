/*
 * These are plain holders of arguments. ConnectParam goes to connecting, CheckInParam to check-in,
 * DownloadParam to downloads, and FileOperation is carried by file-status-change events.
 */
using System.Collections.Generic;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	/// <summary>
	/// Exchange between user and application.
	/// </summary>
	public class ConnectParam {
		public IConnectInfo ConnectInfo{get; set;}
		public bool IsAuto{get; set;}
		public bool IsSilent {get; set;}
	}

	public class CheckInParam
	{
		public string Comment {get; set;}
		public IList<IAssociation> Children {get; set;}
		public object Bom {get; set;}
		public int Classification {get; set;}
		public bool KeepCheckOut {get; set;}
        public bool AttachVisualization {get; set;}
        public IFile VisualizationFile {get; set;}
	}

	public class DownloadParam
	{
		/// <summary>
		/// Both values are fixed at construction and read-only afterwards.
		/// </summary>
		public DownloadParam(bool checkOut, IRemoteFileVersion requestedFile) {
            CheckOut = checkOut;
            RequestedFile = requestedFile;
		}

		public bool CheckOut {get; private set;}
		public IRemoteFileVersion RequestedFile{get; private set;}
	}

	public class FileOperation
	{
		public IFile File;
		public IFileStatus Status;
		public Operations Operation;
	}
}
