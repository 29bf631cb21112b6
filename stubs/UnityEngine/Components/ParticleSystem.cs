// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a particle system's play state and its emission switch; nothing is simulated
	/// or drawn. A non-looping system stops playing once its duration of game time has passed;
	/// particles given by Emit live for startLifetime seconds.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		/// <summary>View of the emission settings; changing it changes the system (as in Unity).</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled
			{
				get { return m_System.m_EmissionEnabled; }
				set { m_System.m_EmissionEnabled = value; }
			}
		}

		[SerializeField] bool m_EmissionEnabled = true;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] bool m_Looping = true;
		[SerializeField] float m_Duration = 5f;
		[SerializeField] float m_StartLifetime = 5f;

		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Paused;
		[NonSerialized] double m_PlayStart;
		[NonSerialized] float m_SimulatedTime;
		[NonSerialized] readonly List<double> m_ParticleDeaths = new List<double>();

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		/// <summary>Seconds since Play (or the time set by Simulate).</summary>
		public float time
		{
			get { return m_Playing && !m_Paused ? (float)(Time.time - m_PlayStart) : m_SimulatedTime; }
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren)
			{
				yield return this;
				yield break;
			}
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) yield return ps;
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) ps.PlayOne();
		}

		void PlayOne()
		{
			if (m_Paused)
			{
				m_Paused = false;
				m_PlayStart = Time.time - m_SimulatedTime;
				return;
			}
			if (m_Playing && (m_Looping || Time.time - m_PlayStart < m_Duration)) return;
			m_Playing = true;
			m_PlayStart = Time.time;
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.m_Playing = false;
				ps.m_Paused = false;
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) ps.m_ParticleDeaths.Clear();
		}

		public void Emit(int count)
		{
			double death = Time.time + m_StartLifetime;
			for (int i = 0; i < count; i++) m_ParticleDeaths.Add(death);
		}

		/// <summary>Fast-forwards by t seconds and leaves the system paused there, as Unity does.</summary>
		public void Simulate(float t)
		{
			Simulate(t, true, true);
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.m_SimulatedTime = restart ? t : ps.m_SimulatedTime + t;
				ps.m_Playing = true;
				ps.m_Paused = true;
			}
		}

		void OnEnable()
		{
			if (m_PlayOnAwake) PlayOne();
		}

		void OnDisable()
		{
			m_Playing = false;
			m_Paused = false;
		}
	}
}
