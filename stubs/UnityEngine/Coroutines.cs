// Stands in for Unity's engine: the coroutine types (Coroutine, YieldInstruction, WaitForSeconds, AsyncOperation).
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

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitFor;     // what the last yield returned
		internal double resumeAt;    // for WaitForSeconds
		internal int resumeFrame;    // for null and anything else
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int level = -1;
		internal bool started;
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0.9f;
		public bool allowSceneActivation { get; set; } = true;
	}
}
