/*
 * Stand-in of the analytics plug-in: Flurry is the one object found or created by MonoSingleton,
 * and each event it logs goes to the Debug log with its data and is reported as recorded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (!instance)
                    instance = FindObjectOfType<T>();
                if (!instance)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }
    }

    public class Flurry : MonoSingleton<Flurry>
    {
        public EventRecordStatus LogEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            Debug.Log("Flurry event " + eventName + (parameters == null ? "" : " " + string.Join(", ", parameters)));
            return EventRecordStatus.Recorded;
        }
    }
}
