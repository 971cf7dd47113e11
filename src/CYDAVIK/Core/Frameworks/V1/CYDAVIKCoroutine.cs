/*
 * Wraps an IEnumerator so that Unity can run it while the wrapper tracks whether it is running
 * and, in the typed form, captures a result. InternalRoutine advances the wrapped enumerator
 * itself and re-yields each value to Unity, which lets it stop early once Stop clears isRunning
 * and catch exceptions thrown by MoveNext. The extension methods create the wrapper, start its
 * InternalRoutine on a behaviour and store the Coroutine handle in routine. The typed subclass
 * ends at the first yielded value whose exact type is T and keeps that value for Value.
 */
using System.Collections;
using UnityEngine;
using System;

namespace CYDAVIK.Core.Frameworks.V1
{
    /// <summary>
    /// Data holder for coroutines.
    /// Can call StartCoroutine(cydavikCoroutine.InternalRoutine(myCoroutine));
    /// </summary>
    public class CYDAVIKCoroutine
    {
        /// <summary>
        /// Set only when the wrapped enumerator throws; the typed Value getter rethrows it to the
        /// reader.
        /// </summary>
        protected Exception m_exception;
        protected Coroutine m_coroutine;

        public CYDAVIKCoroutine( )
        {
            m_exception = null;
            m_coroutine = null;
            this.isRunning = false;
        }

        /// <summary>
        /// For stopping and handling a coroutine you need a reference to the actual UntiyTypeCoroutine, you get this 
        /// when you execute StartCorountine.
        /// </summary>
        /// <value>The routine.</value>
        public Coroutine routine
        {
            get
            {
                return m_coroutine;
            }

            set
            {
                m_coroutine = value;
            }
        }

        /// <summary>
        /// Returns if the coroutine is still running or not
        /// </summary>
        /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
        public bool isRunning { get; protected set; }
        /// <summary>
        /// Standard coroutine handling
        /// </summary>
        /// <returns>The routine.</returns>
        /// <param name="coroutine">Coroutine.</param>
        public virtual IEnumerator InternalRoutine(IEnumerator coroutine)
        {
            isRunning = true;
            // Checked once per resume, so Stop takes effect the next time Unity resumes this
            // routine, before the wrapped enumerator is advanced again.
            while( isRunning )
            {
                // Only MoveNext sits inside the try, because C# forbids yield return inside a try
                // block that has a catch clause.
                try
                {
                    // Past the end of the method
                    if( !coroutine.MoveNext( ) )
                    {
                        break;
                    }
                }
                catch( Exception exc )
                {
                    m_exception = exc;
                    if( m_exception != null)
                    {
                        // The untyped wrapper records the exception and rethrows it, so the
                        // failure still propagates out of the Unity coroutine.
                        isRunning = false;
                        throw m_exception;
                    }
                    break;
                }

                // Passing the wrapped routine's own value on means Unity honours waits such as
                // WaitForSeconds as if it ran the routine directly.
                yield return coroutine.Current;
            }
            isRunning = false;
        }

        /// <summary>
        /// Allow explicit stopping of coroutine to handle potential infinite loops.
        /// </summary>
        public virtual void Stop( )
        {
            this.isRunning = false;
        }
    }

    /// <summary>
    /// A decorated CYDAVIK coroutine that can also return typed values when required.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CYDAVIKCoroutine<T> : CYDAVIKCoroutine
    {
        /// <summary>
        /// Holds default(T) until a value of type T is yielded.
        /// </summary>
        private T m_ReturnVal;
        
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public T Value
        {
            get
            {
                // Reading Value after a failed routine rethrows the stored exception instead of
                // returning a default.
                if( m_exception != null )
                {
                    throw m_exception;
                }

                return m_ReturnVal;
            }
        }

        /// <summary>
        /// This will run a coroutine and inspec the types, note to return values from a coroutine you must ensure 
        /// that your yield return type matches the Generic type on the class!
        /// </summary>
        /// <returns>The routine.</returns>
        /// <param name="coroutine">Coroutine.</param>
        public override IEnumerator InternalRoutine(IEnumerator coroutine)
        {
            isRunning = true;
            while( isRunning )
            {
                try
                {   // Past the end of the method
                    if(!coroutine.MoveNext())
                    {
                        break;
                    }
                }
                catch( Exception exc )
                {
                    // Unlike the base class, the typed wrapper stores the exception without
                    // rethrowing, so the failure shows only when Value is read.
                    m_exception = exc;
                    break;
                }

                object yielded = coroutine.Current;

                // The type must match exactly, so a value of a subclass of T is passed to Unity as
                // an ordinary yield. Example: with T as int, yielding 5 ends the routine with
                // Value 5, while yield return null is a frame wait and the routine continues.
                if( yielded != null && yielded.GetType () == typeof(T) )
                {
                    m_ReturnVal = (T)yielded;
                    // The routine ends right after capturing, so the rest of the wrapped
                    // enumerator never runs.
                    break;
                }
                yield return coroutine.Current;
            }
            isRunning = false;
        }
    }
  
    /// <summary>
    /// Gives you new wrapper functions to return types.
    /// </summary>
    public static class CYDAVIKExtensition
    {
        /// <summary>
        /// Returns a Typed CYDAVIKCoroutine which can be made to return a value.
        /// </summary>
        /// <returns>The AOF Lcoroutine.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="coroutine">Coroutine.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static CYDAVIKCoroutine<T> CYDAVIKStartCoroutine<T>(
            this CYDAVIKBehaviour obj,
            IEnumerator coroutine 
        )
        {
            CYDAVIKCoroutine<T> typedCoroutine = new CYDAVIKCoroutine<T>( );
            // StartCoroutine runs InternalRoutine at once up to its first yield, so routine is
            // assigned only after that first step has run.
            typedCoroutine.routine = obj.StartCoroutine( typedCoroutine.InternalRoutine ( coroutine ) );
            return typedCoroutine;
        }

        /// <summary>
        /// Simple wrapper for starting CYDAVIK's internal coroutine system.
        /// </summary>
        /// <returns>The AOF Lcoroutine.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="coroutine">Coroutine.</param>
        public static CYDAVIKCoroutine CYDAVIKStartCoroutine(
            this CYDAVIKBehaviour obj,
            IEnumerator coroutine
        )
        {
            CYDAVIKCoroutine newCoroutine = new CYDAVIKCoroutine();
            // Same wiring as the typed variant, without result capture.
            newCoroutine.routine = obj.StartCoroutine( newCoroutine.InternalRoutine( coroutine ) );
            return newCoroutine;
        }
    }
}
