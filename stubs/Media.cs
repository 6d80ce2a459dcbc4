// Part of the plain stand-in for the Unity engine: renderers, materials, animation, audio, particles, cameras.
// Nothing is drawn or heard: each part keeps the plain state the engine would, and the per-frame step moves
// animation times, sound play times and particle counts on.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Run-time state owned by one component. Instantiate copies components field by field, so a copy first
	/// sees a token that is not its own and starts its run-time state afresh, as a new engine component does.
	/// </summary>
	sealed class Owner
	{
		readonly object who;
		internal bool awake;
		Owner(object who) { this.who = who; }
		/// <summary>True when the token was made now (first use, or first use by an Instantiate copy).</summary>
		internal static bool Claim(ref Owner o, object me)
		{
			if (o != null && o.who == me) return false;
			o = new Owner(me);
			return true;
		}
		/// <summary>Whether a component wakes now: once, on an active object of the scene, outside a scene build.</summary>
		internal static bool Wakes(Owner o, Component c)
		{
			if (o.awake || Engine.building > 0 || c.destroyed || c.gameObject == null || !c.gameObject.inScene || !c.gameObject.active) return false;
			if (c is Behaviour b && !b.enabled) return false;
			return o.awake = true;
		}

#pragma warning disable CA2255 // the stand-in registers its per-frame step when the assembly loads
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register() { Engine.animationStep += Step; }
#pragma warning restore CA2255

		static float lastReal;
		/// <summary>The per-frame step: animation states, sounds and particle emitters of the live, active objects.</summary>
		static void Step()
		{
			float real = Time.realtimeSinceStartup >= lastReal ? Time.realtimeSinceStartup - lastReal : Time.realtimeSinceStartup;
			lastReal = Time.realtimeSinceStartup;
			foreach (GameObject go in Engine.Live())
			{
				if (!go.active) { foreach (Component c in go.components) if (c is AudioSource a) a.Halt(); continue; }
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed) continue;
					if (c is Animation anim) anim.Advance(Time.deltaTime);
					else if (c is AudioSource src) src.Advance(real);
					else if (c is ParticleEmitter pe) pe.Advance(Time.deltaTime);
				}
			}
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[1];
		Material[] instances = new Material[1];
		Owner owner;

		/// <summary>Which materials this renderer made (or was given as its own); an Instantiate copy starts with none.</summary>
		void Own() { if (Owner.Claim(ref owner, this) || instances.Length != shared.Length) instances = new Material[shared.Length]; }
		/// <summary>The renderer's own copy of a slot's material, made on first use, as the engine does.</summary>
		Material Instance(int i)
		{
			Own();
			if (shared[i] != null && !ReferenceEquals(instances[i], shared[i]))
			{
				Material copy = new Material(shared[i]);
				copy.name = shared[i].name + " (Instance)";
				shared[i] = instances[i] = copy;
			}
			return shared[i];
		}
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}
		/// <summary>Reading gives this renderer's instance; a material set here is used as it is.</summary>
		public Material material
		{
			get { return shared.Length > 0 ? Instance(0) : null; }
			set { if (shared.Length == 0) shared = new Material[1]; Own(); shared[0] = instances[0] = value; }
		}
		public Material[] materials
		{
			get { Material[] all = new Material[shared.Length]; for (int i = 0; i < all.Length; i++) all[i] = Instance(i); return all; }
			set { Own(); shared = (Material[])value.Clone(); instances = (Material[])value.Clone(); }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	/// <summary>The glow around an object; scripts reach it by name (GetComponent("Halo")) and turn it on and off.</summary>
	public class Halo : Behaviour { }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1, weight;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled;
		public AnimationBlendMode blendMode;
		internal readonly List<KeyValuePair<Transform, bool>> mixing = new List<KeyValuePair<Transform, bool>>();
		internal float fadeTarget = -1, fadeRate;

		public float length { get { return clip != null ? clip.length : 0; } }
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
		public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
		public void AddMixingTransform(Transform mix, bool recursive) { mixing.Add(new KeyValuePair<Transform, bool>(mix, recursive)); }

		/// <summary>The wrap that applies: the state's, else the clip's, else Once.</summary>
		internal WrapMode Wrap
		{
			get { return wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : WrapMode.Once; }
		}
		internal void Stop() { enabled = false; time = 0; weight = 0; fadeTarget = -1; }
		internal AnimationState Copy()
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.enabled = false; s.time = 0; s.fadeTarget = -1;
			return s;
		}
	}

	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		AnimationClip defaultClip;
		WrapMode mode;
		List<AnimationState> list = new List<AnimationState>();
		HashSet<int> syncedLayers = new HashSet<int>();
		Owner owner;

		/// <summary>The states of this component; an Instantiate copy gets its own, stopped. Wakes it on first use.</summary>
		List<AnimationState> States
		{
			get
			{
				if (Owner.Claim(ref owner, this)) { list = list.ConvertAll(s => s.Copy()); syncedLayers = new HashSet<int>(syncedLayers); }
				if (Owner.Wakes(owner, this) && playAutomatically && defaultClip != null) Play();
				return list;
			}
		}
		AnimationState Find(string name) { return States.Find(s => s.name == name); }

		public AnimationClip clip { get { return defaultClip; } set { defaultClip = value; } }
		/// <summary>Setting it sets the wrap mode of every state.</summary>
		public WrapMode wrapMode
		{
			get { return mode; }
			set { mode = value; foreach (AnimationState s in States) s.wrapMode = value; }
		}
		public AnimationState this[string name] { get { return Find(name); } }
		public bool isPlaying { get { return States.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }
		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s?.clip; }

		public void AddClip(AnimationClip clip, string newName)
		{
			List<AnimationState> states = States;
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : mode });
		}

		AnimationState ForPlay(string name)
		{
			AnimationState s = Find(name);
			if (s == null)
				Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
			return s;
		}
		/// <summary>The default clip's state; the default clip is added under its name when it has none.</summary>
		AnimationState DefaultState()
		{
			if (defaultClip == null) return null;
			AnimationState s = States.Find(x => x.clip == defaultClip);
			if (s == null) { AddClip(defaultClip, defaultClip.name); s = Find(defaultClip.name); }
			return s;
		}
		void StopOthers(AnimationState keep, PlayMode playMode)
		{
			foreach (AnimationState s in States) if (s != keep && (playMode == PlayMode.StopAll || s.layer == keep.layer)) s.Stop();
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode playMode) { AnimationState s = DefaultState(); return s != null && Play(s, playMode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode playMode) { AnimationState s = ForPlay(animation); return s != null && Play(s, playMode); }
		/// <summary>Plays at once with full weight and stops the others of its layer (or all); a playing state is not rewound.</summary>
		bool Play(AnimationState s, PlayMode playMode)
		{
			StopOthers(s, playMode);
			s.enabled = true; s.weight = 1; s.fadeTarget = -1;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		/// <summary>The state plays at once and its weight rises to 1 over fadeLength while the others of its layer fade out and stop.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode playMode)
		{
			AnimationState s = ForPlay(animation);
			if (s == null) return;
			if (fadeLength <= 0) { Play(s, playMode); return; }
			foreach (AnimationState o in States)
				if (o != s && o.enabled && (playMode == PlayMode.StopAll || o.layer == s.layer)) { o.fadeTarget = 0; o.fadeRate = 1 / fadeLength; }
			s.enabled = true; s.fadeTarget = 1; s.fadeRate = 1 / fadeLength;
		}

		public void Stop() { foreach (AnimationState s in States) s.Stop(); }
		public void Stop(string name) { Find(name)?.Stop(); }
		public void SyncLayer(int layer) { syncedLayers.Add(layer); }

		/// <summary>One frame: weights fade, enabled states move on by dt*speed and wrap or stop by their wrap mode.</summary>
		internal void Advance(float dt)
		{
			List<AnimationState> states = States;
			if (!enabled) return;
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled || s.fadeTarget < 0) continue;
				s.weight = Mathf.MoveTowards(s.weight, s.fadeTarget, s.fadeRate * dt);
				if (s.weight == s.fadeTarget) { if (s.fadeTarget == 0) s.Stop(); else s.fadeTarget = -1; }
			}
			foreach (int layer in syncedLayers) Sync(states.FindAll(s => s.enabled && s.layer == layer && s.length > 0), dt);
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				if (!(syncedLayers.Contains(s.layer) && s.length > 0)) s.time += dt * s.speed;
				WrapMode w = s.Wrap;
				if (w == WrapMode.Once && (s.speed >= 0 ? s.time >= s.length : s.time <= 0)) s.Stop();
			}
		}
		/// <summary>A synced layer's states keep one normalized time, moved on at their weight-blended rate.</summary>
		static void Sync(List<AnimationState> group, float dt)
		{
			if (group.Count == 0) return;
			float total = 0, rate = 0;
			foreach (AnimationState s in group) total += s.weight;
			foreach (AnimationState s in group) rate += (total > 0 ? s.weight / total : 1f / group.Count) * s.speed / s.length;
			float t = group[0].normalizedTime + rate * dt;
			foreach (AnimationState s in group) s.normalizedTime = t;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		bool playing;
		float played;
		internal readonly List<AudioClip> oneShots = new List<AudioClip>();
		Owner owner;

		/// <summary>Wakes on first use: a copy made by Instantiate is not playing; playOnAwake starts the clip.</summary>
		void Touch()
		{
			if (Owner.Claim(ref owner, this)) playing = false;
			if (Owner.Wakes(owner, this) && playOnAwake && clip != null) Play();
		}
		public bool isPlaying
		{
			get { Touch(); return playing && clip != null && (loop || played < clip.length); }
		}
		public void Play()
		{
			Touch();
			if (!enabled || !gameObject.active) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			playing = clip != null; played = 0;
		}
		public void Stop() { Touch(); playing = false; played = 0; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		/// <summary>No sound: the clip is only recorded.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { Touch(); if (clip != null) oneShots.Add(clip); }

		internal void Halt() { playing = false; }
		/// <summary>One frame of real time (sound is not scaled by Time.timeScale), at the pitch's rate.</summary>
		internal void Advance(float realDt)
		{
			Touch();
			if (!enabled) { playing = false; return; }
			if (!playing) return;
			played += realDt * Mathf.Abs(pitch);
			if (!loop && clip != null && played >= clip.length) { playing = false; played = 0; }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50;
		List<float> deaths = new List<float>();
		float due;
		Owner owner;

		List<float> Particles { get { if (Owner.Claim(ref owner, this)) { deaths = new List<float>(); due = 0; } return deaths; } }
		/// <summary>The particles alive now.</summary>
		public int particleCount { get { return Particles.Count; } }

		/// <summary>One frame: particles past their energy die; while emitting, (min+max)/2 emission per second are born.</summary>
		internal void Advance(float dt)
		{
			List<float> alive = Particles;
			alive.RemoveAll(d => d <= Time.time);
			if (!enabled || !emit) { due = 0; return; }
			due += dt * (minEmission + maxEmission) / 2;
			for (; due >= 1; due--) alive.Add(Time.time + (minEnergy + maxEnergy) / 2);
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 100, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;

		/// <summary>The first enabled camera on an active object of the scene tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Live())
					if (go.active && go.tag == "MainCamera")
						foreach (Component c in go.components) if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
				return null;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Half the view's height and width at one unit in front of the camera (perspective) or at any depth (orthographic).</summary>
		void HalfView(out float halfW, out float halfH)
		{
			halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfW = halfH * aspect;
		}
		/// <summary>Pixels with y up from the bottom; z is the distance in front of the camera along its forward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			HalfView(out float hw, out float hh);
			float depthScale = orthographic || v.z == 0 ? 1 : v.z;
			float nx = v.x / (hw * depthScale), ny = v.y / (hh * depthScale);
			return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, v.z);
		}
		/// <summary>The world point at the screen pixel, position.z units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * CameraPoint(position, position.z);
		}
		Vector3 CameraPoint(Vector3 screen, float z)
		{
			HalfView(out float hw, out float hh);
			float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
			float depthScale = orthographic ? 1 : z;
			return new Vector3(nx * hw * depthScale, ny * hh * depthScale, z);
		}
		/// <summary>The ray from the near plane through the screen pixel: from the eye (perspective) or straight ahead (orthographic).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = transform.position + transform.rotation * CameraPoint(position, nearClipPlane);
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
	}

	/// <summary>There is no editor: gizmo draws do nothing but the color is kept.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
