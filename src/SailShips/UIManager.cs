/*
 * Keeps one click handler per (button kind, id) key on Unity buttons. Bind wraps the action in a
 * listener that first asks each BeforeClick handler in turn and stops at the first false. It then
 * runs the action and, when waitHandle was set, raises Clicked with the key. The listener is
 * stored together with its button so that Remove can detach exactly that delegate, and binding a
 * key again first detaches the old listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SailShips
{
    /// <summary>
    /// Binds UI buttons to (UIEnums, id) keys; every click asks BeforeClick first, and a click that
    /// is let through runs the bound action and then reports itself through Clicked.
    /// </summary>
    public class UIManager
    {
        public event Func<ComplexKey<UIEnums, int>, bool> BeforeClick;
        public event Action<ComplexKey<UIEnums, int>> Clicked;

        private class Binding
        {
            public Button Button;
            public UnityAction Listener;
        }

        private readonly Dictionary<ComplexKey<UIEnums, int>, Binding> _bindings = new Dictionary<ComplexKey<UIEnums, int>, Binding>();

        public void Bind(Button button, UIEnums e, Action action, int id = 0, bool _waitHandle = true)
        {
            var key = new ComplexKey<UIEnums, int>(e, id);
            // Without this, binding the same key again would leave the old listener on its button,
            // and a click would run both actions.
            Remove(key);
            var binding = new Binding { Button = button };
            binding.Listener = () => Click(key, action, _waitHandle);
            button.onClick.AddListener(binding.Listener);
            _bindings[key] = binding;
        }

        public void UnBind(UIEnums e)
        {
            var keys = new List<ComplexKey<UIEnums, int>>();
            // Keys are collected first because removing entries from the dictionary while
            // enumerating its keys would throw.
            foreach (var key in _bindings.Keys)
            {
                if (key.key == e)
                {
                    keys.Add(key);
                }
            }

            foreach (var key in keys)
            {
                Remove(key);
            }
        }

        public RectTransform GetButtonTransform(UIEnums e, int id)
        {
            // Throws KeyNotFoundException if the key was never bound or has been unbound.
            return _bindings[new ComplexKey<UIEnums, int>(e, id)].Button.GetComponent<RectTransform>();
        }

        private void Remove(ComplexKey<UIEnums, int> key)
        {
            Binding binding;
            if (_bindings.TryGetValue(key, out binding))
            {
                binding.Button.onClick.RemoveListener(binding.Listener);
                _bindings.Remove(key);
            }
        }

        private void Click(ComplexKey<UIEnums, int> key, Action action, bool waitHandle)
        {
            if (BeforeClick != null)
            {
                // Each handler is called separately because invoking the event directly would
                // return only the last handler's answer.
                foreach (Func<ComplexKey<UIEnums, int>, bool> check in BeforeClick.GetInvocationList())
                {
                    if (!check(key))
                    {
                        Debug.Log("UIManager: click on " + key + " blocked");
                        return;
                    }
                }
            }

            action();
            if (waitHandle && Clicked != null)
            {
                Clicked(key);
            }
        }
    }
}
