// Stands in for Unity's ParticleSystem: it keeps its play state and the module settings the game
// sets (emission on/off, simulation speed and space). No particle is made or moved: leaves out
// particles themselves, drawing, physics and sound.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Playing;
		bool m_EmissionEnabled = true;
		float m_SimulationSpeed = 1f;
		Transform m_CustomSimulationSpace;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		/// <summary>Removes the particles; there are none to remove.</summary>
		public void Clear()
		{
		}

		/// <summary>Fast-forwards the particles (there are none) and leaves the system paused.</summary>
		public void Simulate(float t)
		{
			m_Playing = false;
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		/// <summary>A view on the system's emission settings, as in Unity: setting it sets the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem _system)
			{
				system = _system;
			}

			public bool enabled
			{
				get { return system.m_EmissionEnabled; }
				set { system.m_EmissionEnabled = value; }
			}
		}

		/// <summary>A view on the system's main settings, as in Unity: setting it sets the system.</summary>
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem _system)
			{
				system = _system;
			}

			public float simulationSpeed
			{
				get { return system.m_SimulationSpeed; }
				set { system.m_SimulationSpeed = value; }
			}

			public Transform customSimulationSpace
			{
				get { return system.m_CustomSimulationSpace; }
				set { system.m_CustomSimulationSpace = value; }
			}
		}
	}
}
