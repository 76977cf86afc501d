using TinyIoC;

namespace DORVIREN.MINDASuite.Core.Infrastructure
{
	/// <summary>
	/// Wraps the container that the bootstrapper registers with.
	/// </summary>
	public static class IoC
	{
		static TinyIoCContainer _container;

		public static void SetContainer(TinyIoCContainer container)
		{
			_container = container;
		}

		public static void BuildUp(object input)
		{
			_container.BuildUp(input);
		}

		public static T Resolve<T>() where T : class
		{
			return _container.Resolve<T>();
		}
	}
}
