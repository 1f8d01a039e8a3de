// Stand-in for UnityDI: the dependency container the game registers its models and mediators in.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityDI
{
	public class Container
	{
		struct Key : IEquatable<Key>
		{
			public readonly Type Type;
			public readonly string Name;

			public Key(Type type, string name)
			{
				Type = type;
				Name = name;
			}

			public bool Equals(Key other)
			{
				return Type == other.Type && Name == other.Name;
			}

			public override bool Equals(object obj)
			{
				return obj is Key && Equals((Key)obj);
			}

			public override int GetHashCode()
			{
				return Type.GetHashCode() * 31 + (Name == null ? 0 : Name.GetHashCode());
			}
		}

		struct Injection
		{
			public MethodInfo Setter;
			public Type Type;
			public string Name;
			public string Property;
		}

		static readonly Dictionary<Type, Injection[]> injectionsByType = new Dictionary<Type, Injection[]>();

		readonly Dictionary<Key, Func<object>> providers = new Dictionary<Key, Func<object>>();

		// Objects injected during the outermost Resolve/BuildUp, told in the order their injection
		// finished (dependencies first) once the whole graph has its properties set. This lets
		// singletons that depend on each other see each other fully injected in OnInjected.
		// A singleton handed out while they are being told is told first, if it is still waiting.
		readonly List<object> pending = new List<object>();
		readonly HashSet<object> untold = new HashSet<object>(ReferenceEqualityComparer.Instance);
		int depth;
		bool notifying;

		public void RegisterInstance<T>(T instance)
		{
			providers[new Key(typeof(T), null)] = () => instance;
		}

		public void RegisterSingleton<T>() where T : class
		{
			RegisterSingleton<T, T>();
		}

		public void RegisterSingleton<TInterface, TImpl>() where TImpl : class, TInterface
		{
			object instance = null;
			providers[new Key(typeof(TInterface), null)] = () =>
			{
				if (instance == null)
				{
					// Recorded before its properties are injected, so a dependency that needs it
					// back gets this same object.
					Create(typeof(TImpl), created => instance = created);
				}
				else if (notifying)
				{
					Tell(instance);
				}
				return instance;
			};
		}

		public void RegisterType<T>() where T : class
		{
			providers[new Key(typeof(T), null)] = () => Create(typeof(T), null);
		}

		public T Resolve<T>()
		{
			return (T)Resolve(typeof(T), null);
		}

		public void BuildUp(object target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			Run(() =>
			{
				Inject(target);
				Add(target);
				return target;
			});
		}

		protected void RegisterProvider(Type type, string name, Func<object> provider)
		{
			providers[new Key(type, name)] = provider;
		}

		object Resolve(Type type, string name)
		{
			Func<object> provider;
			if (!providers.TryGetValue(new Key(type, name), out provider))
			{
				throw new InvalidOperationException("UnityDI: nothing is registered for " + type.FullName
					+ (name == null ? "" : " named \"" + name + "\""));
			}
			return Run(provider);
		}

		object Run(Func<object> work)
		{
			depth++;
			object result;
			try
			{
				result = work();
			}
			catch
			{
				depth--;
				if (depth == 0)
				{
					untold.ExceptWith(pending);
					pending.Clear();
				}
				throw;
			}
			depth--;
			if (depth == 0)
			{
				Notify();
			}
			return result;
		}

		// One object failing does not keep the others from being told; the first failure is
		// thrown afterwards, any later one logged.
		void Notify()
		{
			ExceptionDispatchInfo failure = null;
			bool outer = notifying;
			notifying = true;
			while (pending.Count > 0)
			{
				var ready = pending.ToArray();
				pending.Clear();
				foreach (var target in ready)
				{
					try
					{
						Tell(target);
					}
					catch (Exception e)
					{
						if (failure == null)
						{
							failure = ExceptionDispatchInfo.Capture(e);
						}
						else
						{
							UnityEngine.Debug.LogException(e);
						}
					}
				}
			}
			notifying = outer;
			if (failure != null)
			{
				failure.Throw();
			}
		}

		void Add(object target)
		{
			pending.Add(target);
			untold.Add(target);
		}

		// Each object is told once, whichever comes first: its turn or its being handed out.
		void Tell(object target)
		{
			if (!untold.Remove(target))
			{
				return;
			}
			var dependent = target as IDependent;
			if (dependent != null)
			{
				dependent.OnInjected();
			}
			var initializable = target as IInitializable;
			if (initializable != null)
			{
				initializable.Initialize();
			}
		}

		object Create(Type type, Action<object> record)
		{
			if (type.IsAbstract || type.IsInterface)
			{
				throw new InvalidOperationException("UnityDI: cannot create " + type.FullName + ": it is abstract");
			}
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
			{
				throw new InvalidOperationException("UnityDI: cannot create " + type.FullName + ": it has no parameterless constructor");
			}
			object target;
			try
			{
				target = Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (record != null)
			{
				record(target);
			}
			Inject(target);
			Add(target);
			return target;
		}

		void Inject(object target)
		{
			foreach (var injection in InjectionsOf(target.GetType()))
			{
				object value;
				try
				{
					value = Resolve(injection.Type, injection.Name);
				}
				catch (InvalidOperationException e)
				{
					throw new InvalidOperationException(e.Message + " (property " + injection.Property + " of "
						+ target.GetType().FullName + ")", e);
				}
				try
				{
					injection.Setter.Invoke(target, new[] { value });
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		static Injection[] InjectionsOf(Type type)
		{
			lock (injectionsByType)
			{
				Injection[] injections;
				if (injectionsByType.TryGetValue(type, out injections))
				{
					return injections;
				}
				var found = new List<Injection>();
				// Base types too: their private setters are only visible on the type that declares them.
				for (var declaring = type; declaring != null && declaring != typeof(object); declaring = declaring.BaseType)
				{
					var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					foreach (var property in declaring.GetProperties(flags))
					{
						var attribute = property.GetCustomAttribute<DependencyAttribute>(false);
						if (attribute == null)
						{
							continue;
						}
						var setter = property.GetSetMethod(true);
						if (setter == null)
						{
							throw new InvalidOperationException("UnityDI: [Dependency] property " + property.Name + " of "
								+ declaring.FullName + " has no setter");
						}
						found.Add(new Injection
						{
							Setter = setter,
							Type = property.PropertyType,
							Name = attribute.Name,
							Property = property.Name
						});
					}
				}
				injections = found.ToArray();
				injectionsByType[type] = injections;
				return injections;
			}
		}
	}
}
