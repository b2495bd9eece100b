/*
 * Carries one ad outcome to a caller's callback: which event type happened and which provider
 * raised it, both fixed at construction.
 */
using UnityEngine;

namespace Plugin {
	public class EventResult {
		
		private EventTypes m_eventType;
		private IAdvertising m_advertising;
		
		public EventResult(EventTypes eventType, IAdvertising advertising){
			m_eventType = eventType;
			m_advertising = advertising;
		}
		
		public EventTypes EventType {
			get { return m_eventType; }
		}
		
		public IAdvertising Advertising {
			get { return m_advertising; }
		}

	}

}
