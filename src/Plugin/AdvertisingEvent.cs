/*
 * Holds the callback that ad networks call with each EventResult.
 */
using System;

namespace Plugin {
	public class AdvertisingEvent {
		public Action<EventResult> CallbackResult;
	}

}
