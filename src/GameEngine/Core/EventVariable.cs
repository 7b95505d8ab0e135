/*
 * Wraps a value so that every assignment first passes through a check function. A change event
 * with the new and previous values fires only when the stored result differs.
 */
using System;
using UnityEngine;

namespace GameEngine.Core
{
    public class EventVariable
    {
    }

    public class EventVariable<T> : EventVariable
    {
        public event Action<T, T> OnValueChange;

        private Func<T, T> _valueCheckFunc;
        private T _value;
        private T _prevValue;

        public T PrevValue => _prevValue;

        public T Value
        {
            get => _value;
            set
            {
                // PrevValue is overwritten on every assignment, even when the value does not
                // change.
                _prevValue = _value;
                // The check function can clamp or replace the incoming value. Comparison and
                // storage use its result.
                _value = _valueCheckFunc(value);

                if (!Equals(_value, _prevValue))
                {
                    OnValueChange?.Invoke(_value, _prevValue);
                }
            }
        }

        public EventVariable()
        {
            // The default check function returns its input unchanged.
            _valueCheckFunc = new Func<T, T>(DefaultValueCheckFunc);
        }

        public EventVariable(Func<T, T> valueCheckFunc)
        {
            if (valueCheckFunc == null) throw new NullReferenceException();
            _valueCheckFunc = valueCheckFunc;
        }

        public T DefaultValueCheckFunc(T newValue)
        {
            return newValue;
        }

        public static implicit operator T(EventVariable<T> d) => d._value;
    }
}
