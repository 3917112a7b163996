// Stand-in for Unity's MonoBehaviour and coroutines. Coroutines run their first part at once and
// then resume in the host's frame loop: null waits a frame, WaitForSeconds waits in scaled time,
// WWW waits until done, a nested IEnumerator or Coroutine waits until it ends.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			if (lastFrame == Time.frameCount) return false;
			if (waitingFor is WaitForSeconds) return Time.time >= resumeAt;
			if (waitingFor is WWW www) return www.isDone;
			if (waitingFor is Coroutine inner) return inner.done;
			return true;
		}

		/// <summary>Runs the routine up to its next wait.</summary>
		internal void Advance()
		{
			lastFrame = Time.frameCount;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Debug.LogException(e); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waitingFor = current;
				if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableNotified, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal void ResetEngineState()
		{
			awoken = enableNotified = started = false;
			coroutines = new List<Coroutine>();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = EngineHost.Call(this, methodName, value) as IEnumerator;
			return routine == null ? null : Begin(routine, methodName);
		}

		/// <summary>
		/// Begin starts and advances the routine whatever the object's state; Unity instead refuses
		/// to start a coroutine on an inactive GameObject, logs an error and returns null.
		/// </summary>
		Coroutine Begin(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(this, routine, methodName);
			coroutines.Add(c);
			c.Advance();
			if (c.done) coroutines.Remove(c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.methodName == methodName) Stop(c);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.routine == routine) Stop(c);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) Stop(routine); }

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) Stop(c);
		}

		void Stop(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		/// <summary>Resumes each coroutine whose wait is over; called once a frame by the host.</summary>
		internal void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !c.Ready()) continue;
				c.Advance();
				if (c.done) coroutines.Remove(c);
			}
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
