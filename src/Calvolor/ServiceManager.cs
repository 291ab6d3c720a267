/*
 * Keeps a single ServiceManager across scene loads, with a map from type to service. Its first
 * Awake registers the one ConfigurationService, and GetService<T> casts the entry stored for T.
 * Asking for a type never added throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace calvolor.services
{
    public class ServiceManager : MonoBehaviour
    {
        private static ServiceManager _instance;
        private Dictionary<Type, object> _services;

        public static ServiceManager GetInstance()
        {
            return _instance;
        }

        private void Awake()
        {
            if (_instance)
            {
                DestroyImmediate(gameObject);
                return;
            }

            _instance = this;
            DontDestroyOnLoad(gameObject);
            _services = new Dictionary<Type, object>();
            _services.Add(typeof(ConfigurationService), new ConfigurationService());
        }

        public T GetService<T>()
        {
            return (T)_services[typeof(T)];
        }
    }
}
