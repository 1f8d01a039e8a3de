using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Routines
{
    /// <summary>
    /// Collection of routines that behaves like a routine itself.
    /// Runs all its routines in parallel, ends when exit conditions are satisfied.
    /// </summary>
    public class RoutinesSet : IEnumerable, IEnumerator, IEnumerable<IRoutine>, IRoutine
    {
        /// <summary>
        /// Every routine is stepped on each MoveNext. The set finishes when all of them have
        /// finished.
        /// </summary>
        readonly List<IRoutine> _routines = new List<IRoutine>();

        private bool _isStarted;
        private bool _isFinished;

        public RoutinesSet() { }

        public RoutinesSet(params IEnumerator [] routines) : this( (IEnumerable<IEnumerator>)routines ) { }

        public RoutinesSet(params IRoutine [] routines) : this( (IEnumerable<IRoutine>)routines ) { }

        public RoutinesSet(IEnumerable<IEnumerator> routines)
        {
            Add( routines );
        }

        public RoutinesSet(IEnumerable<IRoutine> routines)
        {
            Add( routines );
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _routines.GetEnumerator();
        }

        public bool IsStarted { get { return _isStarted; } }
        public bool IsFinished { get { return _isFinished; } }
        public object ExitValue { get { return null; } }

        /// <summary>
        /// Always null. Required by the IEnumerator interface but semantically invalid
        /// </summary>
        public object Current
        {
            get { return null; }
        }

        /// <summary>
        /// IsEmpty if routines count is zero
        /// </summary>
        public bool IsEmpty { get { return _routines.Count == 0; } }

        /// <summary>
        /// Adds another routine to this collection
        /// </summary>
        /// <param name="routine">Routine to add</param>
        /// <returns>The added routine</returns>
        public IRoutine Add(IRoutine routine)
        {
            _routines.Add( routine );
            return routine;
        }
        /// <summary>
        /// Adds more routine to this collection
        /// </summary>
        /// <param name="routine">Unity enumerator to add as a routine</param>
        /// <returns>The added routine</returns>
        public IRoutine Add(IEnumerator routine)
        {
            var routineObj = new Routine( routine );
            Add((IRoutine)routineObj);
            return routineObj;
        }
        /// <summary>
        /// Adds more routines to this collection
        /// </summary>
        /// <param name="routines">Routines to add</param>
        public void Add(IEnumerable<IRoutine> routines)
        {
            _routines.AddRange( routines );
        }
        /// <summary>
        /// Adds more Unity enumerators to this collection
        /// </summary>
        /// <param name="routines">Unity enumerators to add as routines</param>
        public void Add(IEnumerable<IEnumerator> routines)
        {
            Add(routines.Select(x => new Routine(x)).Cast<IRoutine>());
        }

        /// <summary>
        /// Removes a routine from this collection
        /// </summary>
        public void Remove( IRoutine routine )
        {
            _routines.Remove(routine);
        }

        /// <summary>
        /// Moves to the next iteration of the routines.
        /// </summary>
        public bool MoveNext()
        {
            _isStarted = true;
            // Steps a snapshot, so routines may Add or Remove on this set during their step.
            // Routines added now wait for the next call; routines removed now are still stepped
            // this time.
            var copyList = _routines.ToList();
            foreach (var routine in copyList)
            {
                // The return value is ignored. Completion is judged only by IsFinished, so every
                // member must set it when done.
                routine.MoveNext();
            }

            _routines.RemoveAll(x => x.IsFinished);

            // An empty set reports finished on its first MoveNext. Adding routines afterwards and
            // stepping again resumes it.
            _isFinished = _routines.Count == 0;

            return !_isFinished;
        }

        public void Break()
        {
            foreach (var routine in _routines.ToList())
            {
                routine.Break();
            }
            _routines.Clear();
            _isFinished = true;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Exposes the live list, so adding or removing while iterating it throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<IRoutine> GetEnumerator()
        {
            return _routines.GetEnumerator();
        }
    }
}
