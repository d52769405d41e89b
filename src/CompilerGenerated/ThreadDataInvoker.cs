namespace CompilerGenerated
{
	using @System;
	using System.Threading;
	using Boo.Lang;

	[Serializable]
	internal sealed class ThreadDataInvoker
	{
		protected ThreadDataCallback target;

		public ThreadDataInvoker(ThreadDataCallback from)
		{
			target = from;
		}

		public void Invoke(object message)
		{
			ThreadDataCallback callback = target;
			object data = message;
			// Arguments not already ThreadData go through Boo's runtime coercion before the cast.
			if (!(message is ThreadData)) data = Boo.Lang.Runtime.RuntimeServices.Coerce(data, typeof(ThreadData));
			callback((ThreadData)data);
		}

		/// <summary>
		/// Lets the callback serve as a thread's start routine, receiving Thread.Start's argument.
		/// </summary>
		public static ParameterizedThreadStart Adapt(ThreadDataCallback from)
		{
			return new ParameterizedThreadStart(new CompilerGenerated.ThreadDataInvoker(from).Invoke);
		}
	}
}
