using System;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
    /// <summary>
	/// Associations
	/// </summary>
	public class AssociationData
	{
		#region properties
	    /// <summary>
	    /// type of association
	    /// </summary>
        public AssociationType Type { get; private set; }

        public string RefId {get; set;}
        
        public string Source {get; set;}
		#endregion
	
		#region constructor
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="type">association type</param>
		public AssociationData(AssociationType type = AssociationType.Dependency)
		{
			Type = type;
		}
		#endregion
	}
}
