// Stand-in for UnityEngine.ParticleSystem: emits nothing; keeps its settings and whether it plays
// (Play/Stop/Pause apply to child systems too, as withChildren asks). Its time advances with the
// game time while it plays, and by Simulate (which leaves it paused).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		float m_Time, m_Since;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float gravityModifier { get; set; }
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public int maxParticles { get; set; } = 1000;
		public uint randomSeed { get; set; }
		public bool useAutoRandomSeed { get; set; } = true;
		/// <summary>
		/// This is always zero because the stub emits nothing. Unity reports the number of live
		/// particles.
		/// </summary>
		public int particleCount => 0;
		public float time
		{
			get => m_Time + (m_Playing && !m_Paused ? (Time.time - m_Since) * playbackSpeed : 0f);
			set { m_Time = value; m_Since = Time.time; }
		}
		public bool isPlaying => m_Playing && !m_Paused && (loop || time < duration + startDelay);
		public bool isPaused => m_Paused;
		public bool isStopped => !m_Playing;
		public bool isEmitting => isPlaying && enableEmission;

		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);

		IEnumerable<ParticleSystem> Targets(bool withChildren) =>
			withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

		public void Play() => Play(true);
		public void Play(bool withChildren)
		{
			foreach (var p in Targets(withChildren))
			{
				if (!p.m_Paused) p.m_Time = 0f;
				else p.m_Time = p.time;
				p.m_Since = Time.time;
				p.m_Playing = true;
				p.m_Paused = false;
			}
		}
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Targets(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		/// <summary>
		/// stopBehavior is ignored here. In Unity, StopEmittingAndClear also removes the particles
		/// already alive, but this stub never has any.
		/// </summary>
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => Stop(withChildren);
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { foreach (var p in Targets(withChildren)) { p.m_Time = p.time; p.m_Paused = true; } }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) { foreach (var p in Targets(withChildren)) if (p.isPlaying) return true; return false; }
		/// <summary>
		/// This emits nothing and leaves particleCount at zero. Unity spawns count particles at
		/// once.
		/// </summary>
		public void Emit(int count) { }
		public void Simulate(float t) => Simulate(t, true, true);
		public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (var p in Targets(withChildren))
			{
				p.m_Time = restart ? 0f : p.time;
				p.m_Time += t;
				p.m_Playing = true;
				p.m_Paused = true;
			}
		}

		public struct MainModule
		{
			readonly ParticleSystem m_System;
			internal MainModule(ParticleSystem system) { m_System = system; }
			public float duration { get => m_System.duration; set => m_System.duration = value; }
			public bool loop { get => m_System.loop; set => m_System.loop = value; }
			public bool playOnAwake { get => m_System.playOnAwake; set => m_System.playOnAwake = value; }
			public float simulationSpeed { get => m_System.playbackSpeed; set => m_System.playbackSpeed = value; }
			public MinMaxCurve startDelay { get => m_System.startDelay; set => m_System.startDelay = value.constant; }
			public MinMaxCurve startLifetime { get => m_System.startLifetime; set => m_System.startLifetime = value.constant; }
			public MinMaxCurve startSpeed { get => m_System.startSpeed; set => m_System.startSpeed = value.constant; }
			public MinMaxCurve startSize { get => m_System.startSize; set => m_System.startSize = value.constant; }
			public MinMaxGradient startColor { get => m_System.startColor; set => m_System.startColor = value.color; }
			public int maxParticles { get => m_System.maxParticles; set => m_System.maxParticles = value; }
			/// <summary>
			/// The value is kept only in this struct copy, and main builds a new copy on every
			/// read, so system.main.useUnscaledTime = true is lost. In Unity it sets the system's
			/// own option.
			/// </summary>
			public bool useUnscaledTime { get; set; }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem m_System;
			internal EmissionModule(ParticleSystem system) { m_System = system; }
			public bool enabled { get => m_System.enableEmission; set => m_System.enableEmission = value; }
			public MinMaxCurve rateOverTime { get => m_System.emissionRate; set => m_System.emissionRate = value.constant; }
		}

		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) { this.constant = constant; }
			public float constant { get; set; }
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color) { this.color = color; }
			public Color color { get; set; }
			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}
	}

	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
}
