/*
 * Dispatches on an object's runtime type through a list of cases built by Case and Default. Both
 * Do overloads walk the cases in order and run the first case whose Target equals the exact
 * runtime type, or the first default case they meet. A case for a base type does not match a
 * derived type. Cases built from actions belong with the void Do, and cases built from functions
 * belong with the value-returning Do.
 */
using System;

namespace UI.Core.Helpers
{
	internal static class TypeSwitch
	{
		public static void Do(object source, params CaseInfo[] cases)
		{
			// source must be non-null, since GetType is called on it.
			var type = source.GetType();
			foreach (var entry in cases)
			{
				// A default case placed before a typed case wins, so defaults belong at the end of
				// the list.
				if (!entry.IsDefault && type != entry.Target)
				{
					continue;
				}
				entry.Action(source);
				break;
			}
		}

		public static K Do<T, K>(T source, params CaseInfo[] cases)
		{
			var type = source.GetType();
			foreach (var entry in cases)
			{
				if (!entry.IsDefault && type != entry.Target)
				{
					continue;
				}
				return (K) entry.Function(source);
			}
			// With no matching case and no default, the result is default(K), such as null or 0.
			return default(K);
		}

		public static CaseInfo Case<T>(Action action)
		{
			return new CaseInfo
			{
				Action = x => action(),
				Target = typeof(T)
			};
		}

		public static CaseInfo Case<T>(Action<T> action)
		{
			return new CaseInfo
			{
				Action = x => action((T) x),
				Target = typeof(T)
			};
		}
		
		public static CaseInfo Default(Action action)
		{
			return new CaseInfo
			{
				Action = x => action(),
				IsDefault = true
			};
		}

		public static CaseInfo Case<T, K>(Func<K> func)
		{
			return new CaseInfo
			{
				Function = x => func(),
				Target = typeof(T)
			};
		}

		public static CaseInfo Case<T, K>(Func<T, K> func)
		{
			return new CaseInfo
			{
				Function = x => func((T)x),
				Target = typeof(T)
			};
		}

		public static CaseInfo Default<K>(Func<K> func)
		{
			return new CaseInfo
			{
				Function = x => func(),
				IsDefault = true
			};
		}
		public class CaseInfo
		{
			public bool IsDefault { get; set; }
			public Type Target { get; set; }
			public Action<object> Action { get; set; }
			public Func<object, object> Function { get; set; }
		}

	}
}
