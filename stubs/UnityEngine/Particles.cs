// Stand-in for UnityEngine.ParticleEmitter, Particle, ParticleRenderer and ParticleRenderMode (legacy particles):
// the emitter keeps its live particles, which move by their velocity and die when their energy runs out; the host's
// HostTick ages them and, while emit is on, emits between minEmission and maxEmission a second. Nothing draws.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float startEnergy;
		public float size;
		public Color color;
	}

	public enum ParticleRenderMode
	{
		Billboard = 0,
		SortedBillboard = 2,
		Stretch = 3,
		HorizontalBillboard = 4,
		VerticalBillboard = 5
	}

	public class ParticleRenderer : Renderer
	{
		public ParticleRenderMode particleRenderMode;
	}

	public class ParticleEmitter : Component
	{
		// Its own random numbers, so particles do not shift the game's Random sequence.
		static System.Random random = new System.Random(1);

		Particle[] live = new Particle[0];
		float pending;

		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float emitterVelocityScale = 0.05f;
		public Vector3 localVelocity;

		public int particleCount { get { return live.Length; } }

		public Particle[] particles
		{
			get { return (Particle[])live.Clone(); }
			set { live = value == null ? new Particle[0] : (Particle[])value.Clone(); }
		}

		// Emits a random count between minEmission and maxEmission.
		public void Emit()
		{
			Emit((int)Range(minEmission, maxEmission));
		}

		public void Emit(int count)
		{
			List<Particle> list = new List<Particle>(live);
			for (int i = 0; i < count; i++)
			{
				Particle p = new Particle();
				p.position = transform.position;
				p.velocity = transform.TransformDirection(localVelocity);
				p.energy = p.startEnergy = Range(minEnergy, maxEnergy);
				p.size = Range(minSize, maxSize);
				p.color = Color.white;
				list.Add(p);
			}
			live = list.ToArray();
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			Particle p = new Particle();
			p.position = pos;
			p.velocity = velocity;
			p.size = size;
			p.energy = p.startEnergy = energy;
			p.color = color;
			List<Particle> list = new List<Particle>(live);
			list.Add(p);
			live = list.ToArray();
		}

		public void ClearParticles()
		{
			live = new Particle[0];
		}

		// Called by the host once a frame with the frame's game time.
		internal void HostTick(float dt)
		{
			List<Particle> list = new List<Particle>();
			foreach (Particle q in live)
			{
				Particle p = q;
				p.energy -= dt;
				if (p.energy <= 0f) continue;
				p.position += p.velocity * dt;
				list.Add(p);
			}
			live = list.ToArray();
			if (!emit)
			{
				pending = 0f;
				return;
			}
			pending += Range(minEmission, maxEmission) * dt;
			int count = (int)pending;
			pending -= count;
			if (count > 0) Emit(count);
		}

		static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}
