// Stand-in for the outside client library's exception parser, which can't be had here.
using System;

namespace Autodesk.DataManagement.Client.Framework.Library
{
	public static class ExceptionParser
	{
		/// <summary>
		/// The server error code that an exception carries: the Message of the first exception along
		/// its InnerException chain that is a whole number; an empty string when there is none.
		/// </summary>
		public static string GetErrorCode(Exception exception) {
			long code;
			for (var e = exception; e != null; e = e.InnerException) {
				if (long.TryParse(e.Message, out code)) {
					return e.Message;
				}
			}
			return string.Empty;
		}
	}
}
