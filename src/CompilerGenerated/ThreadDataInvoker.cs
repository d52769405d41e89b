/*
 * Wraps a ThreadDataCallback as a ParameterizedThreadStart, so a thread started with an object
 * argument hands it to the callback as ThreadData.
 */
namespace CompilerGenerated
{
	using System;
	using System.Threading;

	[Serializable]
	internal sealed class ThreadDataInvoker
	{
		private ThreadDataCallback target;

		public ThreadDataInvoker(ThreadDataCallback from)
		{
			target = from;
		}

		public void Invoke(object message)
		{
			// An argument that isn't ThreadData throws InvalidCastException on the new thread.
			target((ThreadData)message);
		}

		public static ParameterizedThreadStart Adapt(ThreadDataCallback from)
		{
			return new ParameterizedThreadStart(new ThreadDataInvoker(from).Invoke);
		}
	}
}
