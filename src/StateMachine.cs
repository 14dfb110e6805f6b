using System.Reflection;

namespace WelbeVel.Common
{
    /// <summary>
    /// Calls the owner's End_ method for the state it leaves, Begin_ for the state it enters and Update_
    /// for the current state, each only where the owner has it.
    /// </summary>
    public class StateMachine<T>
    {
        private readonly object owner;
        private bool hasState;

        public T currentState { get; private set; }

        public StateMachine(object owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Setting the current state again does nothing unless force is true.
        /// </summary>
        public void SetState(T state, bool force)
        {
            if (hasState && !force && Equals(state, currentState))
            {
                return;
            }
            if (hasState)
            {
                Call("End_" + currentState);
            }
            currentState = state;
            hasState = true;
            Call("Begin_" + state);
        }

        public void Update()
        {
            if (hasState)
            {
                Call("Update_" + currentState);
            }
        }

        private void Call(string methodName)
        {
            MethodInfo method = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
