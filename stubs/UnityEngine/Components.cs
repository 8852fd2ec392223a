// Stand-in for the engine's renderers, audio, light and animation components: state only, no drawing and no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool own;
		public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
		// the object's own copy of its material, made on first use as in the engine
		public Material material
		{
			get { if (!own) { sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial); own = true; } return sharedMaterial; }
			set { sharedMaterial = value; own = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Returns the shared mesh itself and only makes one when there is none; Unity's mesh
		/// getter gives the object its own copy of the shared mesh on first use.
		/// </summary>
		public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, maxDistance = 500, minDistance = 1;
		public bool loop;
		bool playing;
		float until;
		public bool isPlaying => playing && (loop || Time.time < until);
		public void Play() { playing = true; until = Time.time + (clip == null ? 0 : clip.length); }
		public void Pause() => playing = false;
		public void Stop() => playing = false;
		/// <summary>
		/// Plays nothing and leaves isPlaying as it was, unlike Unity, where a one-shot counts as
		/// playing while it sounds.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class AnimationClip : Object { public float length; }

	// playback is timing only: the state's time runs with game time and its speed
	[Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		internal bool playing;
		float t, speed_ = 1, at;
		public float length => clip == null ? 0 : clip.length;
		public float speed { get { Sync(); return speed_; } set { Sync(); speed_ = value; } }
		public float time { get { Sync(); return t; } set { Sync(); t = value; } }
		public bool enabled { get { Sync(); return playing; } set { Sync(); playing = value; } }
		internal void Sync()
		{
			if (playing)
			{
				t += (Time.time - at) * speed_;
				if (t > length || t < 0) { playing = false; t = 0; }
			}
			at = Time.time;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string name)
		{
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { name = name, clip = clip });
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
		public bool isPlaying => states.Any(s => s.enabled);
		public bool Play() => clip != null && Play(states.First(s => s.clip == clip).name);
		// others stop; the state runs on from its time (0 once a clip has ended)
		public bool Play(string name)
		{
			AnimationState st = this[name];
			if (st == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in states) if (s != st) s.enabled = false;
			st.enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
	}
}
