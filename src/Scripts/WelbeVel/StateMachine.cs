/*
 * Runs a state machine over an owner object by reflection: SetState calls End_ for the old state
 * and then Begin_ for the new one, and Update calls Update_ for the current state. Method names
 * are the prefix plus the state's text, so GameRewind maps to Begin_GameRewind, and lookups,
 * misses included, are cached per name.
 */
using System.Collections.Generic;
using System.Reflection;

namespace WelbeVel
{
    // Calls the owner's Begin_<state>, Update_<state> and End_<state> methods, where present.
    public class StateMachine<T>
    {
        private object owner;
        private bool hasState;
        private T _currentState;
        private Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public StateMachine(object owner)
        {
            this.owner = owner;
        }

        public T currentState
        {
            get { return _currentState; }
        }

        public void SetState(T state, bool allowReEnter)
        {
            if (hasState)
            {
                // Setting the same state again does nothing unless allowReEnter is true, in which
                // case End_ and Begin_ both run again.
                if (!allowReEnter && EqualityComparer<T>.Default.Equals(state, _currentState))
                    return;
                Call("End_", _currentState);
            }
            hasState = true;
            _currentState = state;
            Call("Begin_", state);
        }

        public void Update()
        {
            if (hasState)
                Call("Update_", _currentState);
        }

        private void Call(string prefix, T state)
        {
            string name = prefix + state;
            MethodInfo method;
            if (!methods.TryGetValue(name, out method))
            {
                method = owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                methods.Add(name, method);
            }
            if (method != null)
                method.Invoke(owner, null);
        }
    }
}
