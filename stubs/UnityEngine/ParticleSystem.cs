// Stand-in for Unity's ParticleSystem: the host engine is not on this machine; nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			private readonly ParticleSystem mySystem;

			public MainModule(ParticleSystem system)
			{
				mySystem = system;
			}

			public bool loop
			{
				get { return mySystem.myLoop; }
				set { mySystem.myLoop = value; }
			}
		}

		private bool myLoop;

		public bool isPlaying;

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
