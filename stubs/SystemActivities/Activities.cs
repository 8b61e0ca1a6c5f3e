// Stand-in for System.Activities (Windows Workflow Foundation 4): one activity runs at a time
// through WorkflowInvoker; its InArgument properties take the inputs by property name, its
// OutArgument properties give the outputs, and the context hands out the extensions.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System.Activities
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class RequiredArgumentAttribute : Attribute { }

	public abstract class Activity
	{
		/// <summary>
		/// DisplayName stays null until it is set here, whereas in Workflow Foundation it defaults
		/// to the activity's type name.
		/// </summary>
		public string DisplayName { get; set; }
		internal abstract void Run(ActivityContext context);
	}

	/// <summary>The running activity's argument values and extensions.</summary>
	public abstract class ActivityContext
	{
		internal readonly Dictionary<Argument, object> Values = new Dictionary<Argument, object>();
		internal readonly List<object> Extensions = new List<object>();
		public T GetExtension<T>() where T : class { return Extensions.OfType<T>().FirstOrDefault(); }
	}
	public sealed class NativeActivityContext : ActivityContext { }
	public sealed class CodeActivityContext : ActivityContext { }

	public abstract class NativeActivity : Activity
	{
		protected abstract void Execute(NativeActivityContext context);
		internal override void Run(ActivityContext context) { Execute((NativeActivityContext)context); }
	}
	public abstract class NativeActivity<TResult> : Activity
	{
		public OutArgument<TResult> Result { get; set; } = new OutArgument<TResult>();
		protected abstract void Execute(NativeActivityContext context);
		internal override void Run(ActivityContext context) { Execute((NativeActivityContext)context); }
	}
	public abstract class CodeActivity : Activity
	{
		protected abstract void Execute(CodeActivityContext context);
		internal override void Run(ActivityContext context) { Execute((CodeActivityContext)context); }
	}

	public abstract class Argument
	{
		internal abstract Type ArgumentType { get; }
		internal object Default;
		public T Get<T>(ActivityContext context) { return context.Values.TryGetValue(this, out object value) ? (T)value : Default == null ? default(T) : (T)Default; }
	}
	public sealed class InArgument<T> : Argument
	{
		public InArgument() { }
		public InArgument(T constValue) { Default = constValue; }
		public static implicit operator InArgument<T>(T constValue) { return new InArgument<T>(constValue); }
		internal override Type ArgumentType { get { return typeof(T); } }
		public T Get(ActivityContext context) { return context.Values.TryGetValue(this, out object value) ? (T)value : Default == null ? default(T) : (T)Default; }
	}
	public sealed class OutArgument<T> : Argument
	{
		internal override Type ArgumentType { get { return typeof(T); } }
		public void Set(ActivityContext context, T value) { context.Values[this] = value; }
		public T Get(ActivityContext context) { return context.Values.TryGetValue(this, out object value) ? (T)value : default(T); }
	}

	public static class WorkflowInvoker
	{
		/// <summary>
		/// Runs the activity with the inputs (by argument property name) and returns its outputs.
		/// A required argument with no input throws ArgumentException, as workflow validation does.
		/// </summary>
		public static IDictionary<string, object> Invoke(Activity activity, IDictionary<string, object> inputs, params object[] extensions)
		{
			inputs = inputs ?? new Dictionary<string, object>();
			ActivityContext context = activity is CodeActivity ? new CodeActivityContext() : (ActivityContext)new NativeActivityContext();
			context.Extensions.AddRange(extensions);
			var outputs = new Dictionary<string, Argument>();
			foreach(PropertyInfo property in activity.GetType().GetProperties().Where(p => typeof(Argument).IsAssignableFrom(p.PropertyType)))
			{
				var argument = (Argument)property.GetValue(activity);
				if(argument == null) property.SetValue(activity, argument = (Argument)Activator.CreateInstance(property.PropertyType));
				bool isIn = property.PropertyType.GetGenericTypeDefinition() == typeof(InArgument<>);
				// An input whose name matches no InArgument property is silently ignored here. The
				// real WorkflowInvoker rejects such a key with an ArgumentException.
				if(isIn && inputs.TryGetValue(property.Name, out object value)) context.Values[argument] = value;
				else if(isIn && argument.Default == null && property.IsDefined(typeof(RequiredArgumentAttribute)))
					throw new ArgumentException("Value for a required activity argument '" + property.Name + "' was not supplied.", property.Name);
				if(!isIn) outputs[property.Name] = argument;
			}
			activity.Run(context);
			return outputs.ToDictionary(o => o.Key, o => context.Values.TryGetValue(o.Value, out object v) ? v : null);
		}
	}
}
