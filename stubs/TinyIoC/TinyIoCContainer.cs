// Stands in for the TinyIoC container (not served by NuGet): registration, constructor injection, singletons and BuildUp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TinyIoC
{
	/// <summary>
	/// One process-wide container. Registering a type again replaces the earlier registration.
	/// </summary>
	public sealed class TinyIoCContainer
	{
		static readonly TinyIoCContainer current = new TinyIoCContainer ();

		readonly Dictionary<Type, RegisterOptions> registrations = new Dictionary<Type, RegisterOptions> ();
		readonly object padlock = new object ();

		public static TinyIoCContainer Current {
			get { return current; }
		}

		public RegisterOptions Register<RegisterType> () where RegisterType : class
		{
			return Add (typeof(RegisterType), new RegisterOptions (typeof(RegisterType), null));
		}

		public RegisterOptions Register<RegisterType, RegisterImplementation> ()
			where RegisterType : class
			where RegisterImplementation : class, RegisterType
		{
			return Add (typeof(RegisterType), new RegisterOptions (typeof(RegisterImplementation), null));
		}

		public RegisterOptions Register<RegisterType> (RegisterType instance) where RegisterType : class
		{
			return Add (typeof(RegisterType), new RegisterOptions (instance.GetType (), instance));
		}

		public RegisterOptions Register<RegisterType, RegisterImplementation> (RegisterImplementation instance)
			where RegisterType : class
			where RegisterImplementation : class, RegisterType
		{
			return Add (typeof(RegisterType), new RegisterOptions (typeof(RegisterImplementation), instance));
		}

		public RegisterType Resolve<RegisterType> () where RegisterType : class
		{
			return (RegisterType)Resolve (typeof(RegisterType));
		}

		/// <summary>
		/// Fills each public settable property that is null and whose type is registered; every
		/// other property is left alone.
		/// </summary>
		public void BuildUp (object input)
		{
			foreach (var property in input.GetType ().GetProperties (BindingFlags.Public | BindingFlags.Instance)) {
				if (property.GetSetMethod () == null || property.GetIndexParameters ().Length > 0 || property.GetGetMethod () == null)
					continue;
				bool registered;
				lock (padlock) {
					registered = registrations.ContainsKey (property.PropertyType);
				}
				if (registered && property.GetValue (input, null) == null)
					property.SetValue (input, Resolve (property.PropertyType), null);
			}
		}

		RegisterOptions Add (Type registerType, RegisterOptions options)
		{
			lock (padlock) {
				registrations [registerType] = options;
			}
			return options;
		}

		/// <summary>
		/// A registered instance or singleton is returned as is; otherwise a new object is built
		/// through the public constructor with the most parameters, each resolved the same way.
		/// An unregistered class is built the same way.
		/// </summary>
		object Resolve (Type type)
		{
			lock (padlock) {
				RegisterOptions options;
				if (!registrations.TryGetValue (type, out options)) {
					if (type.IsAbstract || type.IsInterface || type.IsValueType || type == typeof(string))
						throw new InvalidOperationException (string.Format ("{0} is not registered.", type.FullName));
					return Build (type);
				}
				if (options.Instance != null)
					return options.Instance;
				var instance = Build (options.Implementation);
				if (options.Singleton)
					options.Instance = instance;
				return instance;
			}
		}

		object Build (Type type)
		{
			var constructor = type.GetConstructors ().OrderByDescending (c => c.GetParameters ().Length).FirstOrDefault ();
			if (constructor == null)
				throw new InvalidOperationException (string.Format ("{0} has no public constructor.", type.FullName));
			var arguments = constructor.GetParameters ().Select (p => Resolve (p.ParameterType)).ToArray ();
			return constructor.Invoke (arguments);
		}
	}

	public sealed class RegisterOptions
	{
		internal RegisterOptions (Type implementation, object instance)
		{
			Implementation = implementation;
			Instance = instance;
		}

		internal Type Implementation { get; private set; }
		internal object Instance { get; set; }
		internal bool Singleton { get; private set; }

		public RegisterOptions AsSingleton ()
		{
			Singleton = true;
			return this;
		}
	}
}
