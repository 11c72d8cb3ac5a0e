// Stand-in of the Unity engine: input set by the host, resources, the application, saved prefs,
// the log, textures and audio sources. There is no device, no audio output and no renderer: the
// art is missing, so assets are blank placeholders and a rendered texture stays blank.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		static Vector2[] touches = new Vector2[0];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => new Touch { fingerId = i, position = touches[i] };
		public static bool GetKeyDown(KeyCode pKey) => keysDown.Contains(pKey);

		/// <summary>For the host: the fingers on the screen from now on.</summary>
		public static void SetTouches(params Vector2[] pPositions) { touches = pPositions; }
		/// <summary>For the host: a key pressed in the coming frame.</summary>
		public static void PressKey(KeyCode pKey) { keysDown.Add(pKey); }
		internal static void EndFrame() { keysDown.Clear(); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>For the host: a prefab at pPath, built by pBuilder for each copy.</summary>
		public static void Register(string pPath, Func<GameObject> pBuilder) { prefabs[pPath] = pBuilder; }

		public static T Load<T>(string pPath) where T : Object
		{
			if (typeof(T) != typeof(GameObject))
			{
				var pAsset = (T)Activator.CreateInstance(typeof(T));
				pAsset.name = pPath;
				return pAsset;
			}
			if (!prefabs.TryGetValue(pPath, out Func<GameObject> pBuilder))
				return null;
			// The prefab itself is an asset, not part of the scene.
			var pPrefab = new GameObject(pPath) { builder = pBuilder };
			Engine.objects.Remove(pPrefab);
			return pPrefab as T;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath { get; set; } = ".";
		/// <summary>Set once the game asks to quit; the host then stops.</summary>
		public static bool quitRequested { get; internal set; }
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string pUrl) { Console.WriteLine("OpenURL " + pUrl); }
	}

	/// <summary>Integer prefs, kept in one file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, int> Values
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				}
				return values;
			}
		}

		public static int GetInt(string pKey, int pDefault = 0) => Values.TryGetValue(pKey, out int pValue) ? pValue : pDefault;
		public static void SetInt(string pKey, int pValue) { Values[pKey] = pValue; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value)); }
	}

	public static class Debug
	{
		public static void Log(object pMessage) { Console.WriteLine(pMessage); }
		public static void LogWarning(object pMessage) { Console.WriteLine(pMessage); }
		public static void LogError(object pMessage) { Console.WriteLine(pMessage); }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public enum TextureFormat { RGB24 }

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float pX, float pY, float pWidth, float pHeight) { x = pX; y = pY; width = pWidth; height = pHeight; }
	}

	public class RenderTexture : Object
	{
		public static RenderTexture active;
		public RenderTexture(int pWidth, int pHeight, int pDepth) { }
		public void Release() { }
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int pWidth, int pHeight, TextureFormat pFormat, bool pMipChain) { width = pWidth; height = pHeight; }
		public void ReadPixels(Rect pSource, int pDestX, int pDestY) { }
		public void Apply() { }

		// An RGB PNG of the texture's size; with no renderer every pixel is black.
		public byte[] EncodeToPNG()
		{
			var pPixels = new MemoryStream();
			using (var pZip = new ZLibStream(pPixels, CompressionLevel.Optimal, true))
			{
				for (int i = 0; i < height; i++)
					pZip.Write(new byte[1 + width * 3]);
			}
			var pHeader = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(pHeader, width);
			BinaryPrimitives.WriteInt32BigEndian(pHeader.AsSpan(4), height);
			pHeader[8] = 8;
			pHeader[9] = 2;
			var pPng = new MemoryStream();
			pPng.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			WriteChunk(pPng, "IHDR", pHeader);
			WriteChunk(pPng, "IDAT", pPixels.ToArray());
			WriteChunk(pPng, "IEND", new byte[0]);
			return pPng.ToArray();
		}

		static void WriteChunk(Stream pStream, string pType, byte[] pData)
		{
			byte[] pBody = Encoding.ASCII.GetBytes(pType).Concat(pData).ToArray();
			uint pCrc = 0xFFFFFFFF;
			foreach (byte nnByte in pBody)
			{
				pCrc ^= nnByte;
				for (int k = 0; k < 8; k++)
					pCrc = (pCrc & 1) != 0 ? 0xEDB88320 ^ (pCrc >> 1) : pCrc >> 1;
			}
			var pWord = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(pWord, pData.Length);
			pStream.Write(pWord);
			pStream.Write(pBody);
			BinaryPrimitives.WriteUInt32BigEndian(pWord, ~pCrc);
			pStream.Write(pWord);
		}
	}
}
