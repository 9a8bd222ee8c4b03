// Stand-in for Unity's coroutines and yield instructions: null or a number waits a frame,
// WaitForSeconds waits scaled time, WaitForEndOfFrame and WaitForFixedUpdate wait for their phase,
// an AsyncOperation, a WWW or another Coroutine waits until it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only 0 or 1 in this stub, while Unity reports values in between while an
		/// operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Phase wakePhase;
		internal int wakeFrame;
		internal float wakeTime;
		internal Func<bool> until;
	}

	internal enum Phase
	{
		Idle,
		Fixed,
		Update,
		Coroutines,
		Late,
		EndOfFrame
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in running.ToArray())
				if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName))
					Finish(c);
		}

		internal static void StopAllOn(GameObject go)
		{
			foreach (Coroutine c in running.ToArray())
				if (ReferenceEquals(c.owner.gameObject, go))
					Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}

		/// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Host.LogException(e, c.owner, c.methodName ?? top.GetType().Name);
					Finish(c);
					return;
				}
				if (c.done)
					return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					c.stack.Push((IEnumerator)current);
					continue;
				}
				Wait(c, current);
				return;
			}
		}

		static void Wait(Coroutine c, object current)
		{
			c.until = null;
			c.wakeTime = 0f;
			c.wakeFrame = Host.frameCount + 1;
			c.wakePhase = Phase.Coroutines;
			if (current is WaitForSeconds)
				c.wakeTime = Time.time + ((WaitForSeconds)current).seconds;
			else if (current is WaitForEndOfFrame)
			{
				c.wakePhase = Phase.EndOfFrame;
				if (Host.phase < Phase.EndOfFrame)
					c.wakeFrame = Host.frameCount;
			}
			else if (current is WaitForFixedUpdate)
			{
				c.wakePhase = Phase.Fixed;
				if (Host.phase < Phase.Fixed)
					c.wakeFrame = Host.frameCount;
			}
			else if (current is AsyncOperation)
			{
				AsyncOperation op = (AsyncOperation)current;
				c.until = () => op.isDone;
			}
			else if (current is WWW)
			{
				WWW www = (WWW)current;
				c.until = () => www.isDone;
			}
			else if (current is Coroutine)
			{
				Coroutine other = (Coroutine)current;
				c.until = () => other.done;
			}
		}

		/// <summary>Resumes every coroutine that waits for this phase and is due.</summary>
		internal static void Resume(Phase phase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done || c.wakePhase != phase || c.wakeFrame > Host.frameCount)
					continue;
				if (Time.time < c.wakeTime || (c.until != null && !c.until()))
					continue;
				Step(c);
			}
		}
	}
}
