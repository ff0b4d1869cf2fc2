// Stand-in for the engine's Android bridge (JNI): a Java class "a.b.C" is the C# type of that full name (the phone stand-in, assembly "Android"), called by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
		public AndroidJavaException(string message, Exception inner) : base(message, inner) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		static bool androidLoaded;
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
		internal static readonly List<object> handles = new List<object>();   // GetRawObject() is index + 1

		internal readonly Type type;
		internal readonly object obj;
		IntPtr handle;

		/// <summary>Creates the Java object: the constructor of that class matching the arguments.</summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			type = FindClass(className);
			args = Unwrap(args);
			ConstructorInfo ctor = Pick(type.GetConstructors(), args);
			if (ctor == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " for " + args.Length + " arguments");
			obj = Run(() => ctor.Invoke(args));
		}

		internal AndroidJavaObject(Type type, object obj)
		{
			this.type = type;
			this.obj = obj;
		}

		internal static Type FindClass(string name)
		{
			if (!androidLoaded)
			{
				androidLoaded = true;
				try { Assembly.Load("Android"); } catch (Exception) { }
			}
			if (classes.TryGetValue(name, out Type t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
			if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
			return classes[name] = t;
		}

		static object[] Unwrap(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.obj : a).ToArray();

		// By argument count; among overloads, the one whose parameter types take the arguments.
		internal static T Pick<T>(IEnumerable<T> candidates, object[] args) where T : MethodBase
		{
			T[] byCount = candidates.Where(m => m.GetParameters().Length == args.Length).ToArray();
			if (byCount.Length <= 1) return byCount.FirstOrDefault();
			// When no overload of that count takes the arguments, the first one of that count is
			// still invoked. The engine would instead look the method up by a JNI signature built
			// from the argument types and fail with NoSuchMethodError.
			return byCount.FirstOrDefault(m => m.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok))
				?? byCount[0];
		}

		// An AndroidJavaException from the target goes on as it is; any other is wrapped in one.
		internal static object Run(Func<object> call)
		{
			try { return call(); }
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				if (e.InnerException is AndroidJavaException aje) throw aje;
				throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message, e.InnerException);
			}
		}

		object Invoke(bool isStatic, string methodName, object[] args)
		{
			if (type == null || !isStatic && obj == null) throw new AndroidJavaException("java.lang.NullPointerException: " + methodName);
			args = Unwrap(args);
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			Type t = isStatic ? type : obj.GetType();
			MethodInfo m = Pick(t.GetMethods(flags).Where(x => x.Name == methodName), args);
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			return Run(() => m.Invoke(isStatic ? null : obj, args));
		}

		object Field(bool isStatic, string fieldName)
		{
			if (type == null) throw new AndroidJavaException("java.lang.NullPointerException: " + fieldName);
			// An instance Get here also finds public static fields, and it falls back to a C#
			// property of that name. The engine's Get reads only Java instance fields.
			BindingFlags flags = BindingFlags.Public | BindingFlags.Static | (isStatic || obj == null ? 0 : BindingFlags.Instance);
			Type t = obj?.GetType() ?? type;
			FieldInfo f = t.GetField(fieldName, flags);
			if (f != null) return f.GetValue(f.IsStatic ? null : obj);
			PropertyInfo p = t.GetProperty(fieldName, flags);
			if (p != null) return Run(() => p.GetValue(p.GetMethod.IsStatic ? null : obj));
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
		}

		// An AndroidJavaObject result wraps the object (null too); any other is converted.
		static T Convert<T>(object result)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(result as AndroidJavaObject ?? new AndroidJavaObject(result?.GetType(), result));
			if (result == null) return default;
			return result is T t ? t : (T)System.Convert.ChangeType(result, typeof(T));
		}

		public void Call(string methodName, params object[] args) => Invoke(false, methodName, args);
		public T Call<T>(string methodName, params object[] args) => Convert<T>(Invoke(false, methodName, args));
		public void CallStatic(string methodName, params object[] args) => Invoke(true, methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => Convert<T>(Invoke(true, methodName, args));
		public T Get<T>(string fieldName) => Convert<T>(Field(false, fieldName));
		public T GetStatic<T>(string fieldName) => Convert<T>(Field(true, fieldName));

		/// <summary>A small handle (1, 2, 3...) for the object, IntPtr.Zero for null; AndroidJNIHelper.ConvertFromJNIArray reads it back.</summary>
		public IntPtr GetRawObject()
		{
			if (obj == null) return IntPtr.Zero;
			if (handle == IntPtr.Zero)
				lock (handles)
				{
					handles.Add(obj);
					handle = new IntPtr(handles.Count);
				}
			return handle;
		}

		/// <summary>
		/// In this stub, Dispose does nothing, unlike the engine's AndroidJavaObject. There it
		/// releases the object's JNI reference, so nothing here shows a use after Dispose.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(FindClass(className), null) { }
	}

	public static class AndroidJNIHelper
	{
		public static T ConvertFromJNIArray<T>(IntPtr array)
		{
			lock (AndroidJavaObject.handles) return (T)AndroidJavaObject.handles[array.ToInt32() - 1];
		}
	}

	/// <summary>A C# object the Java side calls back through Invoke: the proxy's own method of that name and argument count.</summary>
	public class AndroidJavaProxy
	{
		public readonly string javaInterfaceName;

		public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			var ms = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(m => m.Name == methodName);
			MethodInfo method = AndroidJavaObject.Pick(ms, args);
			if (method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName + " in " + javaInterfaceName);
			object r = AndroidJavaObject.Run(() => method.Invoke(this, args));
			return r == null ? null : new AndroidJavaObject(r.GetType(), r);
		}
	}
}
