using System;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	/// <summary>
	/// Event data carrying one value.
	/// </summary>
	public class SingleEventArg<T> : EventArgs
	{
		public SingleEventArg(T value) {
			Value = value;
		}

		public T Value {get; private set;}
	}
}
