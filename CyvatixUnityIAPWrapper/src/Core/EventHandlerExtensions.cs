using System;

namespace Cyvatix.Core
{
	public static class EventHandlerExtensions
	{
		//Вызывает событие, только если на него есть подписчики.
		public static void SafeInvoke<T>(this EventHandler<T> handler, object sender, T args)
		{
			if (handler != null)
			{
				handler(sender, args);
			}
		}
	}
}
