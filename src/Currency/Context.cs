/*
 * ExecutionParam gathers everything one workflow run needs, and Normalize fills an unset
 * controller and document from the context's active managers. Workflow is a template. Execute
 * takes or replaces the param, normalizes it, restores recorded provider state, and checks the
 * connection when one is required. It then runs Prepare, and Run only if Prepare succeeded.
 * Whatever happens, it calls Close, stores the provider's serialized state on the result and
 * reports through the message handler. The Workflow properties are shortcuts into the current
 * Param, so they follow it when Execute swaps it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Services;
using CM = Autodesk.DataManagement.Addin.Framework.Currency.Messaging;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	/// <summary>
	/// Holds objects participating in the interactions between the user and the application.
	/// </summary>
	public class ExecutionParam
	{
        #region default values
		public ExecutionParam() : this(null) {}
		/// <summary>
		/// A null context falls back to the shared Root instance. Interactive and ReportResult
		/// default to true.
		/// </summary>
		public ExecutionParam(Services.Root context) {
			Context = context ?? Services.Root.SharedInstance;
			// defaults:
			Interactive = true;
			ReportResult = true;
		}
        #endregion
        
        #region populate dynamically
        /// <summary>
        /// Only members left null are filled. SystemOptions is always set on the controller, even a
        /// caller-supplied one, so a controller must be available by this point.
        /// </summary>
        public ExecutionParam Normalize(){
			if (DataController == null) {
				DataController = Context.DataCtrlManager.Active;
			}
			DataController.SystemOptions = Context.Options;
			if (Document == null) {
				Document = Context.DocManager.Active;
			}
			return this;
		}
        #endregion
        
        #region basics
		public Services.Root Context {get; private set;}
		public IDataController DataController {get; set;}
		public IDocument Document {get; set;}
		public IDataProvider DataProvider {get; set;}
		public CM.ILog MessageLog {get; set;}
		public string Recording {get; set;}
		#endregion
       
		public bool Interactive {get; set;}
		public bool ReportResult {get; set;}
		
		/// <summary>
		/// The one or more files to be processed.
		/// </summary>
		public IList<IFile> TargetFiles {get; set;}
		
        public AssociationOptions IncludeAssociatedFiles {get; set;}

		#region mess manipulation
		CM.IHandler _msgHandler;
		public CM.IHandler MessageHandler {
			get {
				// When none is set, an interactive param creates a Handler titled from the options
				// and caches it. A non-interactive one returns null without caching, so switching
				// Interactive on later still yields a handler.
				return _msgHandler ?? (!Interactive ? null : (_msgHandler = new Services.Messaging.Handler(Context.Options.DialogTitle)));
			}
			set {
				_msgHandler = value;
			}
		}
		#endregion
	}

	public class DataProviderAdaptor : IDataProvider
	{
		public virtual string Serialize() {return string.Empty;}
		public virtual void Deserialize(string data) {}
	}

	public abstract class Workflow
	{
		/// <summary>
		/// Name is virtual and read during base construction, so an override runs before the
		/// subclass constructor has set its fields.
		/// </summary>
		protected Workflow() {
			// Each workflow starts with its own param on the shared context; Execute may replace
			// it.
			Param = new ExecutionParam();
			MessageLog = Services.Messaging.Log.CreateRestrictionLog(Name);
		}

		/// <summary>
		/// Parameter to instruct the work
		/// </summary>
		public ExecutionParam Param {get; private set;}
		
		public CM.ILog MessageLog {get; private set;}
		
		#region shortcut to parameters
		/// <summary>
		/// The shortcuts read through Param on every access, so after Execute swaps Param they
		/// point at the new one.
		/// </summary>
		public IDataController DataController {
			get {
				return Param.DataController;
			}
			set {
				Param.DataController = value;
			}
		}
		
		public IDocument Document {
			get {return Param.Document;}
		}
		
		public Configuration.Options SystemOptions {
			get {return Param.Context.Options;}
		}
		
		public IDataProvider DataProvider {
			get {return Param.DataProvider;}
			set {Param.DataProvider = value;}
		}
		
		public CM.IHandler MessageHandler {
			get {
				return Param.MessageHandler;
			}
			set {
				Param.MessageHandler = value;
			}
		}
		
		/// <summary>
		/// Setting this writes into the context, which is the shared Root unless a param with its
		/// own context was given, so other users of that context see the change.
		/// </summary>
		public IAppConnector AppConnector {
			get {
				return Param.Context.AppConnector;
			}
			set {
				Param.Context.AppConnector = value;
			}
		}
		
		public IDocumentManager DocManager {
			get { return Param.Context.DocManager; }
		}
		
       	public bool Interactive {
       		get {return Param.Interactive;}
       		set {Param.Interactive = value;}
       	}
      
        public bool ReportResult {
        	get {return Param.ReportResult;}
        	set {Param.ReportResult = value;}
        }
		#endregion

		/// <summary>
		/// Going through the steps.
		/// </summary>
		/// <param name="param">Contextual parameters for the work to run. If null, then
		/// the one set earlier is used.</param>
		/// <returns></returns>
		public Result Execute(ExecutionParam param = null)
		{
			// A supplied param replaces the stored one for later calls as well, not just this one.
			if (param != null) {
				Param = param;
			}
			Param.Normalize();
			
			// overwrite the message log in execution parameter
			if (Param.MessageLog != null) {
				// A log supplied on the param replaces the workflow's own log, for this run and
				// later ones.
				MessageLog = Param.MessageLog;
			}
			
			Result res = null;
			try {
				// restore the execution states.
				if (DataProvider != null) {
					// Recorded state is restored before the login check, so a provider is
					// deserialized even when the run then fails for lack of a connection.
					DataProvider.Deserialize(Param.Recording);
				}
				
				#region Login status check
                if (RequireConnection && !DataController.IsConnected) {
                    // The early return still passes through finally, so Close runs and this
                    // failure is reported.
                    res = new Result(ExitCode.FAIL, new Services.Messaging.LocalError(Resource.ErrMustLogin, null), null);
                    return res;
                }
				#endregion
                
                #region run
  				res = Prepare();
  				// The log is attached only to Prepare's result. When Run executes, its result
  				// replaces res and carries a log only if Run set one.
  				res.MessageLog = MessageLog;
				// The implicit bool conversion is true only for ExitCode.OK, so Run is skipped on
				// any other code.
				if (res) {
					res = Run();
				}
                #endregion
				return res;
			} catch (Exception e) {
				// Exceptions from Prepare or Run become a FAIL result that carries the exception.
				res = new Result(e);
				return res;
			} finally {
				// Failures in Close or in serialization are swallowed, so reporting still happens.
				try {
					Close();
					
					res.ExecutionRecording = DataProvider != null ? DataProvider.Serialize() : string.Empty;
				} catch {}
				
				OutputResult(res);
			}
		}
		
		#region overridable
		public virtual string Name {get {return string.Empty;}}
		
		/// <summary>
		/// Returning false lets a workflow run without a connected data controller.
		/// </summary>
		public virtual bool RequireConnection {get {return true;}}
		
		protected virtual Result Prepare() {return new Result(true);}
		
		protected abstract Result Run();

        protected virtual void Close() {}
		#endregion

		
		#region impl
		/// <summary>
		/// Nothing is output when ReportResult is false. A non-empty log is preferred over the
		/// result's single message.
		/// </summary>
		protected void OutputResult (Result res) {
            if (!ReportResult) {
            	return;
            }
            
            // avoid being stuck when mess handler is null
			if (!Interactive && MessageHandler == null) {
				// With Interactive false and no handler assigned, the getter returns null, so
				// output is skipped rather than dereferencing it. An explicitly set handler is
				// still used when not interactive.
				return;
			}
			
			if (MessageLog != null && !MessageLog.IsEmpty) {
				MessageHandler.Output(MessageLog);
			} else if (res != null) {
				MessageHandler.Output(res.Message);
			}
		}
		#endregion
	}
}
