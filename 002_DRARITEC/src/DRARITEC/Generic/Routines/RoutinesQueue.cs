using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic.Monads;

namespace DRARITEC.Generic.Routines
{
    /// <summary>
    /// Collection of routines that behaviors like a routine itself.
    /// Execution ends when all queued routines end.
    /// </summary>
    public class RoutinesQueue : IEnumerator, IRoutine
    {
        /// <summary>
        /// Only the head routine is stepped; the next one starts after it ends.
        /// </summary>
        readonly Queue<IRoutine> _queue = new Queue<IRoutine>();

        private bool _finished;
        private bool _started;
        
        public RoutinesQueue() { }

        public RoutinesQueue( params IEnumerator [] routines ) : this( (IEnumerable<IEnumerator>)routines )  { }

        public RoutinesQueue( params IRoutine[] routines ) : this( (IEnumerable<IRoutine>)routines ) { }

        public RoutinesQueue( IEnumerable<IEnumerator> routines )
        {
            Enqueue( routines );
        }

        public RoutinesQueue( IEnumerable<IRoutine> routines )
        {
            Enqueue( routines );
        }

        public bool IsStarted { get { return _started; } }
        public bool IsFinished { get { return _finished; } }
        /// <summary>
        /// Exit values of the queued routines are not collected.
        /// </summary>
        public object ExitValue { get { return null; } }

        /// <summary>
        /// Always null. Required by the IEnumerator interface but semantically invalid
        /// </summary>
        public object Current
        {
            get { return null; }
        }

        /// <summary>
        /// Adds a routine to the end of the queue
        /// </summary>
        /// <param name="routine">Routine to add</param>
        /// <returns>Itself</returns>
        public RoutinesQueue Enqueue(IRoutine routine)
        {
            _queue.Enqueue( routine );
            return this;
        }

        /// <summary>
        /// Adds a Unity enumerator to the end of the queue. It's automatically wrapped as a routine.
        /// </summary>
        /// <param name="routine">Unity enumerator</param>
        /// <returns>Itself</returns>
        public RoutinesQueue Enqueue(IEnumerator routine)
        {
            Enqueue((IRoutine)new Routine(routine));
            return this;
        }

        /// <summary>
        /// Adds all the given routines to the queue
        /// </summary>
        /// <param name="routines">IEnumerable collection of routines</param>
        public void Enqueue(IEnumerable<IRoutine> routines)
        {
            routines.ForEach(x => _queue.Enqueue(x));
        }

        /// <summary>
        /// Adds all the given Unity enumerators to the queue as routines
        /// </summary>
        /// <param name="routines">IEnumerable collecition of Unity enumerators</param>
        public void Enqueue(IEnumerable<IEnumerator> routines)
        {
            // The sequence is enumerated at once, so each enumerator is wrapped when this is
            // called.
            Enqueue(routines.Select(x => new Routine(x)).Cast<IRoutine>());
        }

        /// <summary>
        /// Clears the whole queue destroying all routines
        /// </summary>
        public void Clear()
        {
            _queue.Clear();
        }

        /// <summary>
        /// Same as Clear();
        /// </summary>
        public void Break()
        {
            Clear();
        }

        /// <summary>
        /// Moves to the next routine, checks if the current routine is finished
        /// and removes it if so.
        /// </summary>
        public bool MoveNext()
        {
            _started = true;
            // A routine that ends on its step is dequeued and the next one is stepped in the same
            // call. For queue [A, B] where A ends at once, one call dequeues A and runs B's first
            // step. Null entries are not filtered and throw here.
            while (_queue.Count > 0)
            {
                _finished = false;
                var routine = _queue.Peek();
                if (routine.MoveNext())
                    break;
                else
                    _queue.Dequeue();
            }

            // IsFinished is recomputed only here. After enqueuing into a finished queue, it stays
            // true until the next MoveNext.
            _finished = _queue.Count == 0;

            return !_finished;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
}
