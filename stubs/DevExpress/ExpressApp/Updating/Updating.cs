// Stand-in for DevExpress XAF (DevExpress.ExpressApp.Updating), not served by any registry: the
// database update path. DatabaseUpdater asks each module for its updaters with the version the
// database holds for it, runs every BeforeUpdateSchema step, updates the schema, runs every
// AfterUpdateSchema step, commits, then records the modules' versions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Updating
{
	public class ModuleUpdater
	{
		public static readonly ModuleUpdater[] EmptyModuleUpdaters = new ModuleUpdater[0];
		public ModuleUpdater(IObjectSpace objectSpace, Version currentDBVersion)
		{
			ObjectSpace = objectSpace; CurrentDBVersion = currentDBVersion;
		}
		public IObjectSpace ObjectSpace { get; }
		public Version CurrentDBVersion { get; }
		public virtual void UpdateDatabaseBeforeUpdateSchema() { }
		public virtual void UpdateDatabaseAfterUpdateSchema() { }

		/// <summary>Progress of the update, written to the trace log.</summary>
		protected void UpdateStatus(string context, string title, string message, params object[] additionalMessageParameters)
		{
			if(additionalMessageParameters != null && additionalMessageParameters.Length > 0) message = string.Format(message, additionalMessageParameters);
			Tracer.LogText("{0}: {1}: {2}", context, title, message);
			StatusUpdating?.Invoke(this, new StatusUpdatingEventArgs(context, title, message));
		}
		public static event EventHandler<StatusUpdatingEventArgs> StatusUpdating;

		/// <summary>Sends SQL through the object space's session. The in-memory store cannot run SQL and says so; with silent the failure is logged and skipped.</summary>
		protected void ExecuteNonQueryCommand(string commandText, bool silent)
		{
			try { Session.ExecuteNonQuery(commandText); }
			catch(Exception e) when(silent) { Tracer.LogText("ExecuteNonQueryCommand skipped: {0} ({1})", commandText, e.Message); }
		}
		protected object ExecuteScalarCommand(string commandText, bool silent)
		{
			try { return Session.ExecuteScalar(commandText); }
			catch(Exception e) when(silent) { Tracer.LogText("ExecuteScalarCommand skipped: {0} ({1})", commandText, e.Message); return null; }
		}
		Session Session
		{
			get
			{
				var xpos = ObjectSpace as XPObjectSpace;
				if(xpos == null) throw new NotSupportedException("SQL commands need an XPO object space.");
				return xpos.Session;
			}
		}
	}

	public class StatusUpdatingEventArgs : EventArgs
	{
		public StatusUpdatingEventArgs(string context, string title, string message) { Context = context; Title = title; Message = message; }
		public string Context { get; }
		public string Title { get; }
		public string Message { get; }
	}

	public class CompatibilityError
	{
		public CompatibilityError(string message, Exception exception) { Message = message; Exception = exception; }
		public string Message { get; }
		public Exception Exception { get; }
	}
	public class CompatibilityDatabaseIsOldError : CompatibilityError
	{
		public CompatibilityDatabaseIsOldError(string message) : base(message, null) { }
	}
	public class CompatibilityApplicationIsOldError : CompatibilityError
	{
		public CompatibilityApplicationIsOldError(string message) : base(message, null) { }
	}
	public class CompatibilityException : Exception
	{
		public CompatibilityException(CompatibilityError error) : base(error.Message, error.Exception) { Error = error; }
		public CompatibilityError Error { get; }
	}

	public class DatabaseUpdater
	{
		readonly IObjectSpaceProvider provider;
		readonly IList<ModuleBase> modules;
		public DatabaseUpdater(IObjectSpaceProvider objectSpaceProvider, IEnumerable<ModuleBase> modules, string applicationName)
		{
			provider = objectSpaceProvider; this.modules = modules.ToList(); ApplicationName = applicationName;
		}
		public string ApplicationName { get; }

		/// <summary>The version each module has in the database (0.0.0.0 when the database never saw it).</summary>
		public Dictionary<string, Version> GetStoredVersions(IObjectSpace objectSpace)
		{
			var result = new Dictionary<string, Version>();
			foreach(ModuleInfo info in objectSpace.GetObjects<ModuleInfo>())
				if(Version.TryParse(info.Version, out Version v)) result[info.Name] = v;
			return result;
		}

		public CompatibilityError CheckCompatibility()
		{
			using(IObjectSpace os = provider.CreateUpdatingObjectSpace(false))
			{
				Dictionary<string, Version> stored = GetStoredVersions(os);
				foreach(ModuleBase m in modules)
				{
					stored.TryGetValue(m.Name, out Version v);
					if(v == null || v < m.Version) return new CompatibilityDatabaseIsOldError("The database version of module '" + m.Name + "' (" + (v?.ToString() ?? "none") + ") is older than the application's (" + m.Version + ").");
					if(v > m.Version) return new CompatibilityApplicationIsOldError("The application version of module '" + m.Name + "' (" + m.Version + ") is older than the database's (" + v + ").");
				}
			}
			return null;
		}

		public void Update()
		{
			using(IObjectSpace os = provider.CreateUpdatingObjectSpace(true))
			{
				Dictionary<string, Version> stored = GetStoredVersions(os);
				var updaters = new List<ModuleUpdater>();
				foreach(ModuleBase m in modules)
				{
					if(!stored.TryGetValue(m.Name, out Version v)) v = new Version(0, 0, 0, 0);
					updaters.AddRange(m.GetModuleUpdaters(os, v) ?? ModuleUpdater.EmptyModuleUpdaters);
				}
				foreach(ModuleUpdater u in updaters) u.UpdateDatabaseBeforeUpdateSchema();
				provider.UpdateSchema();
				foreach(ModuleUpdater u in updaters) u.UpdateDatabaseAfterUpdateSchema();
				os.CommitChanges();
				foreach(ModuleBase m in modules)
				{
					ModuleInfo info = os.FindObject<ModuleInfo>(new BinaryOperator("Name", m.Name)) ?? os.CreateObject<ModuleInfo>();
					info.Name = m.Name;
					info.Version = m.Version.ToString();
					info.AssemblyFileName = m.GetType().Assembly.GetName().Name + ".dll";
				}
				os.CommitChanges();
			}
		}
	}

	/// <summary>The stored version of one module.</summary>
	public class ModuleInfo : XPObject
	{
		public ModuleInfo(Session session) : base(session) { }
		/// <summary>
		/// XAF's ModuleInfo also has an IsMain member that marks the application's main module.
		/// This stub keeps only the name, version and assembly file name, so no record here says
		/// which module is the main one.
		/// </summary>
		string name, version, assemblyFileName;
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		public string Version { get { return version; } set { SetPropertyValue(nameof(Version), ref version, value); } }
		public string AssemblyFileName { get { return assemblyFileName; } set { SetPropertyValue(nameof(AssemblyFileName), ref assemblyFileName, value); } }
	}
}

namespace DevExpress.ExpressApp
{
	using DevExpress.ExpressApp.Updating;
	public class DatabaseVersionMismatchEventArgs : HandledEventArgs
	{
		public DatabaseVersionMismatchEventArgs(DatabaseUpdater updater, CompatibilityError error) { Updater = updater; CompatibilityError = error; }
		public DatabaseUpdater Updater { get; }
		public CompatibilityError CompatibilityError { get; }
	}
}
