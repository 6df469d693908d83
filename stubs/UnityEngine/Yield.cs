// Part of the stand-in for the Unity engine: the yield instructions and Coroutine.
using System;
using System.Collections;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Waits in unscaled time, so a time scale of zero does not hold it.
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_End;
		public WaitForSecondsRealtime(float time) { m_End = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < m_End;
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Name;
		internal bool m_Done;
		internal object m_Wait;
		internal int m_Frame;
		internal double m_ResumeAt;
		internal Coroutine m_Waiter;

		// Runs the routine up to its next yield and records what it waits for.
		internal void Advance()
		{
			while (!m_Done)
			{
				bool more;
				try { more = m_Routine.MoveNext(); }
				catch (Exception e) { Engine.LogException(e); more = false; }
				if (m_Done) return;
				if (!more) { Finish(); return; }
				object y = m_Routine.Current;
				if (y is IEnumerator nested) y = m_Owner.Begin(nested, null);
				m_Wait = y;
				m_Frame = Time.frameCount;
				if (y is WaitForSeconds w) m_ResumeAt = Engine.s_Time + w.m_Seconds;
				if (y is Coroutine c)
				{
					if (c.m_Done) continue;
					c.m_Waiter = this;
				}
				return;
			}
		}

		void Finish()
		{
			m_Done = true;
			if (m_Waiter != null && !m_Waiter.m_Done && m_Waiter.m_Wait == this) m_Waiter.Advance();
		}
	}
}
