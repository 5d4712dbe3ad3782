// Stands in for Unity's ParticleSystem: it keeps the module settings the game sets (emission
// on/off, simulation speed and space); playing and stopping change nothing. No particle is made or moved: leaves out
// particles themselves, drawing, physics and sound.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_EmissionEnabled = true;
		float m_SimulationSpeed = 1f;
		Transform m_CustomSimulationSpace;

		public void Play()
		{
		}

		public void Stop()
		{
		}

		/// <summary>Removes the particles; there are none to remove.</summary>
		public void Clear()
		{
		}

		/// <summary>Fast-forwards the particles; there are none.</summary>
		public void Simulate(float t)
		{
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
