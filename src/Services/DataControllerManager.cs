/*
 * Holds data controllers in a name-keyed dictionary alongside one Active reference. Creating a
 * controller also makes it active. Destroying the active controller clears Active.
 */
using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Framework.Services
{
	/// <summary>
	/// Keeps the data controllers by name.
	/// </summary>
	public class DataControllerManager : IDataControllerManager
	{
		private Dictionary<string, IDataController> _controllers = new Dictionary<string, IDataController>();
		
		public IDataController CreateAndActivate(string name) {
			// Assigning through the indexer replaces any controller already stored under that
			// name; Active becomes the new controller in either case.
			return Active = _controllers[name] = new BookkeepingController();
		}
		
		/// <summary>
		/// Active becomes null when the controller dropped was the Active one.
		/// </summary>
		public bool Destroy(string name) {
			var ctrl = Get(name);
			if (ctrl == null) {
				return false;
			}
			_controllers.Remove(name);
			if (Active == ctrl) {
				Active = null;
			}
			return true;
		}
		
		public IDataController Get(string name) {
			IDataController ctrl;
			return _controllers.TryGetValue(name, out ctrl) ? ctrl : null;
		}
		
		public IDataController Active {get; set;}
		
		public void DestroyAll() {
			// The keys are copied first because Destroy removes entries, and removing from a
			// dictionary while enumerating it would throw.
			foreach (var name in new List<string>(_controllers.Keys)) {
				Destroy(name);
			}
		}
	}
}
