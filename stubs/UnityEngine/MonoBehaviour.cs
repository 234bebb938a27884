// Stands in for the Unity engine: MonoBehaviour, coroutines and WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts. The engine finds their messages (Awake, Start, Update, ...) by
    /// name, public or private.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; it goes on after Update in later
        /// frames, and stops when the object is deactivated or destroyed.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Coroutine.running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutine.running)
                if (c.owner == this)
                    c.done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running routine. After yielding null it resumes in the next frame; after WaitForSeconds
    /// once that much scaled time has passed.
    /// </summary>
    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly IEnumerator routine;
        private float resumeAt;
        private int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            frame = Time.frameCount;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>
        /// Steps the routines that are due; drops finished ones and those whose owner is gone or
        /// inactive.
        /// </summary>
        internal static void ResumeAll()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                if (!c.done && c.frame < Time.frameCount && Time.time >= c.resumeAt)
                    c.Step();
            }
            running.RemoveAll(c => c.done);
        }
    }
}
