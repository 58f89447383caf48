using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Hands each event to its listeners at once, in the order they registered.
/// </summary>
public class EventMgr {

	Dictionary<EM_GAMEEVENT, List<EventHandler>> m_Handles = new Dictionary<EM_GAMEEVENT, List<EventHandler>>();

	// Events sent from other threads wait here for the main thread.
	Queue<object[]> m_Queued = new Queue<object[]>();
	int m_MainThreadId = Thread.CurrentThread.ManagedThreadId;

	public void F_Register(EM_GAMEEVENT EventId, EventHandler Handler){
		List<EventHandler> list;
		if( !m_Handles.TryGetValue(EventId, out list) ){
			list = new List<EventHandler>();
			m_Handles.Add(EventId, list);
		}
		if( !list.Contains(Handler) ){
			list.Add(Handler);
		}
	}

	/// <summary>
	/// Drops the handler from every event.
	/// </summary>
	public void F_Unregister(EventHandler Handler){
		foreach( List<EventHandler> list in m_Handles.Values ){
			list.Remove(Handler);
		}
	}

	public void SendEvent(EM_GAMEEVENT EventId, object Parameter1 = null, object Parameter2 = null){
		if( Thread.CurrentThread.ManagedThreadId != m_MainThreadId ){
			lock( m_Queued ){
				m_Queued.Enqueue(new object[]{ EventId, Parameter1, Parameter2 });
			}
			return;
		}

		List<EventHandler> list;
		if( !m_Handles.TryGetValue(EventId, out list) ){
			return;
		}
		// Handlers may register, unregister or destroy while the event runs.
		foreach( EventHandler handler in list.ToArray() ){
			if( !list.Contains(handler) ){
				continue;
			}
			UnityEngine.Object obj = handler as UnityEngine.Object;
			if( !ReferenceEquals(obj, null) && obj == null ){
				list.Remove(handler);
				continue;
			}
			handler.HandleEventMsg(EventId, Parameter1, Parameter2);
		}
	}

	public void F_SendQueuedEvent(){
		while( true ){
			object[] ev;
			lock( m_Queued ){
				if( m_Queued.Count == 0 ){
					return;
				}
				ev = m_Queued.Dequeue();
			}
			SendEvent((EM_GAMEEVENT)ev[0], ev[1], ev[2]);
		}
	}
}
