/*
 * Stand-in for the Unity engine's media, plain: nothing is drawn or heard. AudioSource prints the
 * clip it plays and plays for the clip's length in real time; the microphone gives a looping clip
 * whose samples follow a level that the host sets; Texture2D encodes a real PNG of its pixels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		[NonSerialized]
		internal float[] sampleData;
		[NonSerialized]
		internal int frequency;

		/// <summary>
		/// Host API: a silent clip of the given length in seconds.
		/// </summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }

		public int samples
		{
			get { return (sampleData == null) ? 0 : sampleData.Length; }
		}

		/// <summary>
		/// Copies samples from the offset on, wrapping round the end of the clip.
		/// </summary>
		public bool GetData(float[] data, int offsetSamples)
		{
			if (samples == 0)
			{
				return false;
			}
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = sampleData[(offsetSamples + i) % samples];
			}
			return true;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		private static readonly List<AudioSource> playing = new List<AudioSource>();

		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public float pitch = 1f;

		[NonSerialized]
		private bool isPlayingNow;

		/// <summary>
		/// The playing position in seconds.
		/// </summary>
		public float time { get; set; }

		public bool isPlaying
		{
			get { return isPlayingNow; }
		}

		/// <summary>
		/// Plays the clip from the start, printing its name.
		/// </summary>
		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			bool silent = mute || volume <= 0f || AudioListener.volume <= 0f;
			Player.Print("audio", clip.name + (silent ? " (muted)" : string.Empty));
			time = 0f;
			isPlayingNow = true;
			if (!playing.Contains(this))
			{
				playing.Add(this);
			}
		}

		public void Stop()
		{
			isPlayingNow = false;
			playing.Remove(this);
		}

		/// <summary>
		/// Moves every playing source on by real time times its pitch.
		/// </summary>
		internal static void Advance(float realDeltaTime)
		{
			foreach (AudioSource source in playing.ToArray())
			{
				source.time += realDeltaTime * source.pitch;
				if (source.isDestroyed || source.clip == null || source.time >= source.clip.length)
				{
					source.Stop();
				}
			}
		}

		internal static void Reset()
		{
			foreach (AudioSource source in playing.ToArray())
			{
				source.Stop();
			}
		}
	}

	public static class Microphone
	{
		private static AudioClip recording;
		private static int position;

		/// <summary>
		/// Host API: the level of the sound at the microphone, between 0 and 1.
		/// </summary>
		public static float level;

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			recording = new AudioClip("Microphone", lengthSec);
			recording.frequency = frequency;
			recording.sampleData = new float[lengthSec * frequency];
			position = 0;
			return recording;
		}

		public static int GetPosition(string deviceName)
		{
			return position;
		}

		/// <summary>
		/// Writes a frame's worth of samples that swing between plus and minus the level.
		/// </summary>
		internal static void Record(float realDeltaTime)
		{
			if (recording == null)
			{
				return;
			}
			float[] samples = recording.sampleData;
			int count = (int)(recording.frequency * realDeltaTime);
			for (int i = 0; i < count; i++)
			{
				samples[position] = (i % 2 == 0) ? level : -level;
				position = (position + 1) % samples.Length;
			}
		}

		internal static void Reset()
		{
			recording = null;
			position = 0;
			level = 0f;
		}
	}

	public sealed class Animator : Behaviour
	{
		[NonSerialized]
		private Dictionary<string, int> integers;

		public int GetInteger(string name)
		{
			int value;
			return (integers != null && integers.TryGetValue(name, out value)) ? value : 0;
		}

		public void SetInteger(string name, int value)
		{
			if (integers == null)
			{
				integers = new Dictionary<string, int>();
			}
			integers[name] = value;
		}

		public void Play(int stateNameHash)
		{
		}
	}

	public sealed class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public List<AnimationState> states = new List<AnimationState>();

		public IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}
	}

	public sealed class ParticleSystem : Component
	{
		[NonSerialized]
		private bool isPlayingNow;

		public bool isPlaying
		{
			get { return isPlayingNow; }
		}

		public void Play()
		{
			isPlayingNow = true;
		}

		public void Stop()
		{
			isPlayingNow = false;
		}
	}

	public sealed class Sprite : Object
	{
		/// <summary>
		/// Host API: a blank placeholder sprite.
		/// </summary>
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public sealed class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		public Material(string contents)
		{
			name = contents;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public bool castShadows = true;
		public bool receiveShadows = true;

		private Material ownMaterial;

		public Material material
		{
			get
			{
				if (ownMaterial == null)
				{
					ownMaterial = new Material("Default");
				}
				return ownMaterial;
			}
			set { ownMaterial = value; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices;
		public Color[] colors;
		public int[] triangles;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public sealed class Texture2D : Object
	{
		private readonly int width;
		private readonly int height;
		private readonly Color[] pixels;

		/// <summary>
		/// A readable texture, transparent black until its pixels are set.
		/// </summary>
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// A PNG of the pixels, eight bits a channel, top row first.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					raw.WriteByte(Channel(c.r));
					raw.WriteByte(Channel(c.g));
					raw.WriteByte(Channel(c.b));
					raw.WriteByte(Channel(c.a));
				}
			}
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				raw.WriteTo(zlib);
			}

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream header = new MemoryStream();
			WriteBigEndian(header, (uint)width);
			WriteBigEndian(header, (uint)height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			WriteChunk(png, "IHDR", header.ToArray());
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte Channel(float value)
		{
			return (byte)Math.Round(Mathf.Clamp01(value) * 255f);
		}

		private static void WriteBigEndian(Stream stream, uint value)
		{
			stream.WriteByte((byte)(value >> 24));
			stream.WriteByte((byte)(value >> 16));
			stream.WriteByte((byte)(value >> 8));
			stream.WriteByte((byte)value);
		}

		private static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] typeAndData = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
			{
				typeAndData[i] = (byte)type[i];
			}
			Array.Copy(data, 0, typeAndData, 4, data.Length);
			WriteBigEndian(stream, (uint)data.Length);
			stream.Write(typeAndData, 0, typeAndData.Length);
			WriteBigEndian(stream, Crc32(typeAndData));
		}

		private static uint Crc32(byte[] bytes)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in bytes)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = ((crc & 1) != 0) ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			return ~crc;
		}
	}
}
