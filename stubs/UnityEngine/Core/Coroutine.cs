// Stands in for the engine's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitWhile, WaitUntil, AsyncOperation...
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal bool done;
		private Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private object waitFor;
		private float resumeAt;
		private int steppedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			if (routine == null)
				done = true;
			else
				stack.Push(routine);
		}

		internal bool Runs(IEnumerator routine)
		{
			return stack.Contains(routine);
		}

		internal void Stop()
		{
			done = true;
			stack.Clear();
		}

		internal bool Ready()
		{
			if (done || steppedFrame == Time.frameCount)
				return false;
			object w = waitFor;
			if (w == null)
				return true;
			if (w is WaitForSeconds)
				return Time.time >= resumeAt;
			if (w is Coroutine co)
				return co.done;
			if (w is AsyncOperation op)
				return op.isDone;
			// Any other yielded object resumes on the next frame; Unity resumes WaitForEndOfFrame
			// in the same frame and WaitForFixedUpdate after the physics step.
			return true;
		}

		// runs the routine to its next yield; a yielded IEnumerator (WaitWhile, WaitUntil too) runs nested at once
		internal void Step()
		{
			waitFor = null;
			steppedFrame = Time.frameCount;
			while (stack.Count > 0 && !done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					// the engine logs the exception and ends the coroutine
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitFor = y;
				if (y is WaitForSeconds ws)
					resumeAt = Time.time + ws.seconds;
				return;
			}
			done = true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return predicate(); }
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !predicate(); }
		}
	}

	// an engine request that finishes on the frame after it was made
	public class AsyncOperation : YieldInstruction
	{
		private int startFrame = Time.frameCount;

		public bool isDone
		{
			get { return Time.frameCount > startFrame; }
		}
	}
}
