// Stand-in for part of the Unity engine: Coroutine and the yield instructions it understands.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int lastFrame;
		object waitingOn;
		float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		// true when the coroutine may run its next step in this frame
		internal bool Ready()
		{
			if (done) return false;
			if (waitingOn is Coroutine) return ((Coroutine)waitingOn).done;
			if (waitingOn is AsyncOperation) return ((AsyncOperation)waitingOn).isDone;
			if (Time.frameCount <= lastFrame) return false;
			if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
			return true;
		}

		// a coroutine that waited on this one goes on in the same frame, as in Unity
		void ResumeWaiters()
		{
			foreach (Coroutine co in Engine.coroutines.ToArray())
				if (!co.done && co.waitingOn == this && !Object.IsNull(co.owner) && co.owner.gameObject.activeInHierarchy) co.Step();
		}

		internal void Step()
		{
			lastFrame = Time.frameCount;
			waitingOn = null;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (System.Exception e) { Debug.LogException(e); done = true; return; }
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; ResumeWaiters(); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				waitingOn = y;
				if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}
}
