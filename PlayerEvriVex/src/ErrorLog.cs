using System;
using System.Collections.Generic;

namespace PlayerEvriVex
{
    /// <summary>
    /// Used to track down bugs and errors gracefully <br/><br/>
    /// If you don't want to use what we've made, just make your own subclass of ErrorLog and override the WriteError method <br/><br/>
    /// </summary>
    public abstract class ErrorLog
    {
		/// <summary>
		/// Writes an error in your server logs <br/><br/>
		/// 
		/// You can find your server logs on the PlayerIO admin panel.
		/// </summary>
		/// <param name="error">An error message. Will be shown as the title of the error in the admin panel.</param>
		/// <param name="details">Extra details. In the admin panel, check the box "<b>Show details</b>" to show this.</param>
		/// <param name="stacktrace">Defines where in the code the error comes from. In the admin panel, check the box "<b>Show stacktrace</b>" to show this.</param>
		/// <param name="extraData">Extra data, such as the connectUserId</param>
		public abstract void WriteError(string error, string details, string stacktrace, Dictionary<string, string> extraData);

		/// <summary>
		/// Writes an error in your server logs <br/><br/>
		/// 
		/// You can find your server logs on the PlayerIO admin panel.
		/// </summary>
		/// <param name="error">An error message. Will be shown as the title of the error in the admin panel.</param>
		public void WriteError(string error)
		{
			this.WriteError(error, null, null, null);
		}

		/// <summary>
		/// Writes an error in your server logs <br/><br/>
		/// 
		/// You can find your server logs on the PlayerIO admin panel.
		/// </summary>
		/// <param name="error">An error message. Will be shown as the title of the error in the admin panel.</param>
		/// <param name="exception">An exception with more information about the error.</param>
		public void WriteError(string error, Exception exception)
		{
			// Only the message and stack trace are passed on. A null exception throws here.
			this.WriteError(error, exception.Message, exception.StackTrace, null);
		}
    }
}
