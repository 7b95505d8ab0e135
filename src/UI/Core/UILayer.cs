/*
 * Owns one instance of each prefab under its transform and routes open and close calls to them by
 * type and optional explicit id. Init instantiates the prefabs, fills the list and the
 * first-per-type lookup, lets subclasses hook in through VInit, then opens the elements flagged
 * OpenedInitially instantly. Lookups with a null or "default" id go through the type dictionary;
 * any other id scans the list. Init must run before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI.Core
{
    public abstract class UILayer<T_Element> : MonoBehaviour
        where T_Element : IUIElement
    {
        public                                       List<UIElementBase>       Prefabs;
        protected                                    List<IUIElement>          _elements = new();
        /// <summary>
        /// Holds only the first instance of each runtime type; later duplicates are reachable only
        /// by explicit id, e.g. two prefabs of type X with ids "default" and "b" give
        /// Get&lt;X&gt;() the first and Get&lt;X&gt;("b") the second.
        /// </summary>
        protected                                    Dictionary<Type, IUIElement> _elementsTypeLookup = new();

        public void Init()
        {
            //Instantiate and cache all elements
            foreach (var prefab in Prefabs)
            {
                // The new instance's Awake deactivates it, so nothing shows until it is opened.
                var instance = Instantiate(prefab, transform);
                var type = instance.GetType();
                _elements.Add(instance);

                if (!_elementsTypeLookup.ContainsKey(type))
                    _elementsTypeLookup.Add(type, instance);
            }

            // VInit runs before the initial opens, so event handlers a subclass attaches there
            // also see those opens.
            VInit();

            //Open elements, which need to opened initially
            foreach (var e in _elements)
            {
                if (e.OpenedInitially)
                    e.Open(null, true);
            }
        }

        public virtual void VInit()
        {
        }

        public virtual T Get<T>(string explicitId = null) where T : T_Element
        {
            IUIElement e;
            if (explicitId == null || explicitId == "default")
            {
                // The key is the exact type, and the indexer throws KeyNotFoundException when no
                // instance of that type exists.
                e = _elementsTypeLookup[typeof(T)];
            }
            else
            {
                // Unlike the Type overload, "is T" also matches subclasses; First throws
                // InvalidOperationException when nothing matches.
                e = _elements.First(element => element is T && string.Equals(element.ExplicitID, explicitId));
            }
            return (T)e;
        }

        public virtual IUIElement Get(Type type, string explicitId = null)
        {
            IUIElement e;
            if (explicitId == null || explicitId == "default")
            {
                e = _elementsTypeLookup[type];
            }
            else
            {
                // Matches only the exact runtime type together with the id.
                e = _elements.First(element => element.GetType() == type && string.Equals(element.ExplicitID, explicitId));
            }
            return e;
        }

        public virtual T Open<T>(string explicitId = null) where T : T_Element
        {
            var e = Get<T>(explicitId);
            e.Open();
            return e;
        }

        public virtual T Open<T, P>(string explicitId, P properties, bool instantly)
            where T : T_Element
            where P : IUIElementProperties
        {
            var e = Get<T>(explicitId);
            e.Open(properties, instantly);
            return e;
        }

        public T Open<T, P>(P properties, bool instantly)
            where T : T_Element
            where P : IUIElementProperties
        {
            // A null id routes through the type lookup.
            return Open<T, P>(null, properties, instantly);
        }
        
        public IUIElement Open(Type type, string explicitId = null)
        {
            // This guard checks only the type; an unknown explicit id still reaches First in Get.
            if (!_elementsTypeLookup.ContainsKey(type))
                return null;
                
            var e = Get(type, explicitId);
            e.Open();
            return e;
        }

        public virtual IUIElement Close<T>(string explicitId = null) where T : T_Element
        {
            var e = Get<T>(explicitId);
            if (e != null)
            {
                e.Close();
                return e;
            }
            else
            {
                Debug.LogWarning("UI Element == null");
                return null;
            }
        }
        
        public IUIElement Close(Type type, string explicitId = null)
        {
            if (!_elementsTypeLookup.ContainsKey(type))
                return null;
                
            var e = Get(type, explicitId);
            e.Close();
            return e;
        }

        public void CloseAll(bool instantly = false, params IUIElement[] exceptions)
        {
            foreach (var element in _elements)
            {
                // Exceptions are matched by reference with Contains; an empty array skips the
                // check.
                if (exceptions.Length == 0 || !exceptions.Contains(element))
                    element.Close(instantly);
            }
        }
    }
}
