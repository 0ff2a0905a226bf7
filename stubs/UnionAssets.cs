// Stand-in for UnionAssets.FLE, the events that the store, Google Play and Game Center plug-ins dispatch.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object data;
	}

	public class EventDispatcher : MonoBehaviour
	{
		readonly List<KeyValuePair<string, Action<CEvent>>> listeners = new List<KeyValuePair<string, Action<CEvent>>>();

		public void addEventListener(string eventName, Action<CEvent> handler)
		{
			listeners.Add(new KeyValuePair<string, Action<CEvent>>(eventName, handler));
		}

		public void dispatch(string eventName, object data)
		{
			foreach (var l in listeners.Where(l => l.Key == eventName).ToList()) l.Value(new CEvent { data = data });
		}
	}
}
