// Stand-in for the maker's library (Dorbevel): named control states and their transitions.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// A global registry of named states (case-sensitive); each state holds actions that SetState runs in the order they were added.
    /// </summary>
    public static class ControlStateManager
    {
        private static readonly Dictionary<string, List<MethodInvoker>> _states = new Dictionary<string, List<MethodInvoker>>();

        /// <summary>
        /// Registers a state. Registering a known name again drops its actions: the form that registers
        /// it anew (e.g. a second MainForm) adds its own, so no action of a disposed form is left.
        /// </summary>
        public static void AddState(string state)
        {
            lock (_states)
            {
                _states[state] = new List<MethodInvoker>();
            }
        }

        /// <summary>
        /// Appends an action to a state (registers the state if needed).
        /// </summary>
        public static void AddTransition(string state, MethodInvoker transition)
        {
            lock (_states)
            {
                if (!_states.ContainsKey(state))
                {
                    _states.Add(state, new List<MethodInvoker>());
                }
                _states[state].Add(transition);
            }
        }

        /// <summary>
        /// Runs all actions of the state in the order they were added.
        /// </summary>
        public static void SetState(string state)
        {
            MethodInvoker[] actions;
            lock (_states)
            {
                List<MethodInvoker> list;
                if (!_states.TryGetValue(state, out list))
                {
                    return;
                }
                actions = list.ToArray();
            }
            foreach (MethodInvoker action in actions)
            {
                action();
            }
        }
    }
}
