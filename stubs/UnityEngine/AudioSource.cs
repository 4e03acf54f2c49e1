// Stand-in for UnityEngine.AudioSource, Animator, Canvas and CanvasGroup: components that keep their state readable.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Stays true until Stop, while Unity clears isPlaying once a clip that does not loop ends.
		/// </summary>
		public void Play() => this.isPlaying = this.clip != null;
		public void Stop() => this.isPlaying = false;
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		internal string state;

		public void SetTrigger(string name) => this.state = name;
		public void ResetTrigger(string name) => this.state = this.state == name ? null : this.state;
		public void SetBool(string name, bool value) => this.state = name + "=" + value;
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.WorldSpace;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
	}
}
