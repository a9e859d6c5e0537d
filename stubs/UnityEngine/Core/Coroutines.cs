// Stand-in for the Unity engine (UnityEngine): yield instructions, the coroutine scheduler and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Unlike Unity, which resumes such a coroutine right after FixedUpdate, this stub treats it
	/// like a plain yield, so it resumes after Update on the next frame.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly double m_Until;
		public WaitForSecondsRealtime(float time) { m_Until = Time.s_Realtime + time; }
		public override bool keepWaiting => Time.s_Realtime < m_Until - 1e-6;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone => m_Done;
		/// <summary>
		/// This stub only ever reports 0 or 1, unlike Unity, where progress also takes values in
		/// between while the operation runs.
		/// </summary>
		public float progress => m_Done ? 1f : 0f;
		internal void Complete() { m_Done = true; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;           // set when started by name
		internal IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;           // what it waits for
		internal int m_ResumeFrame;       // for plain yields: not before this frame
		internal double m_ResumeTime;     // WaitForSeconds: scaled time
		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (!owner.CanStartCoroutine()) return null;
			var c = new Coroutine { m_Owner = owner, m_Name = name, m_Root = routine };
			c.m_Stack.Push(routine);
			s_Running.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0) { Finish(c); ResumeWaiters(c); return; }
				var e = c.m_Stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex, c.m_Owner); Finish(c); return; }
				if (c.m_Done) return; // stopped from inside
				if (!moved) { c.m_Stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = y;
				c.m_ResumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) c.m_ResumeTime = Time.s_Time + w.m_Seconds;
				return;
			}
		}

		// Coroutines that yielded this one go on at once, as in Unity.
		static void ResumeWaiters(Coroutine done)
		{
			foreach (var w in s_Running.ToArray())
				if (!w.m_Done && ReferenceEquals(w.m_Wait, done) && w.m_Owner.IsAlive && w.m_Owner.m_GameObject.activeInHierarchy) Step(w);
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			c.m_Stack.Clear();
			c.m_Wait = null;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var w = c.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			switch (w)
			{
				case WaitForSeconds _: return Time.frameCount >= c.m_ResumeFrame && Time.s_Time >= c.m_ResumeTime - 1e-5;
				case Coroutine other: return other.m_Done;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				default: return Time.frameCount >= c.m_ResumeFrame;
			}
		}

		// Runs the coroutines whose wait is over: after Update, or at the end of the frame.
		internal static void Tick(bool endOfFrame)
		{
			foreach (var c in s_Running.ToArray())
			{
				if (c.m_Done) continue;
				var o = c.m_Owner;
				if (!o.IsAlive || !o.m_GameObject.activeInHierarchy) { Finish(c); continue; }
				if (Ready(c, endOfFrame)) Step(c);
			}
			s_Running.RemoveAll(c => c.m_Done);
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (var c in s_Running)
				if (!c.m_Done && ReferenceEquals(c.m_Owner, owner) && which(c)) Finish(c);
		}
	}

	internal static class Invokes
	{
		sealed class Entry { public MonoBehaviour Owner; public string Name; public double Time; public float Rate; public bool Dead; }
		static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string name, float delay, float rate)
		{
			if (!owner.IsAlive) return;
			s_Entries.Add(new Entry { Owner = owner, Name = name, Time = UnityEngine.Time.s_Time + delay, Rate = rate });
		}

		internal static void Cancel(MonoBehaviour owner, string name)
		{
			foreach (var e in s_Entries)
				if (ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name)) e.Dead = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			foreach (var e in s_Entries)
				if (!e.Dead && ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name)) return true;
			return false;
		}

		internal static void Tick()
		{
			double now = UnityEngine.Time.s_Time;
			foreach (var e in s_Entries.ToArray())
			{
				if (e.Dead) continue;
				if (!e.Owner.IsAlive) { e.Dead = true; continue; }
				if (now < e.Time - 1e-5) continue;
				if (e.Rate > 0f) e.Time += e.Rate;
				else if (e.Rate == 0f) e.Time = now + Engine.FrameSeconds;
				else e.Dead = true;
				var m = Messages.FindNoArg(e.Owner.GetType(), e.Name);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called."); e.Dead = true; continue; }
				Messages.Invoke(e.Owner, m, null);
			}
			s_Entries.RemoveAll(x => x.Dead);
		}
	}
}
