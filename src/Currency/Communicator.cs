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
		/// Both values are fixed at construction; the request cannot be retargeted afterwards.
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
		/// <summary>
		/// Public fields, not properties, so they can be set in an object initializer and copied
		/// freely.
		/// </summary>
		public IFile File;
		public IFileStatus Status;
		public Operations Operation;
	}
}
