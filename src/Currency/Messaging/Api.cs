/*
 * Declares the messaging contracts: messages with an origin, a severity and an operation, a log
 * that collects them with optional keys, and a handler that outputs messages or whole logs and
 * prompts the user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Addin.Framework.Currency.Messaging
{
    /// <summary>
    /// Inside this namespace this enum hides System.Type, so reflection code here must write
    /// System.Type in full.
    /// </summary>
    public enum Type
    {
        Info,
        Warning,
        Error
    }

    public enum Origin
    {
        Unknown,
        Local,
        Remote
    }

    public interface IMessage
    {
        Origin Origin { get; }
        Type Type { get; }
        /// <summary>
        /// Reuses the Flags enum, so a message can name a combined value such as UndoCheckOut.
        /// </summary>
        Operations Operation { get; }
        string Text { get; }
    }
    #region message handler

    public interface IHandler
    {
        void Output(string message, Type type = Type.Info);
        void Output(IMessage message);
        void Output(ILog log);
        bool Prompt(string message);
        /// <summary>
        /// Prompt(string) returns bool, but Prompt(ILog) returns a DialogResult, so a log prompt
        /// can tell apart more than two answers.
        /// </summary>
        DialogResult Prompt(ILog log);
    }

    #endregion

    #region Log interface
    public interface ILog
    {
        void Add(IMessage msg);
        void Add(string key, IMessage msg);
        IList<Tuple<string, IMessage>> Messages { get; }

        string Title { get; set; }
        string Summary { get; set; }
        bool HasKey { get; set; }
        bool IsEmpty { get; }
    }
    #endregion
}
