using System.Collections.Generic;
using UnityEngine;

public enum SoundLayer
{
	Main,
	Music,
}

/// <summary>
/// Plays the sounds under Resources on AudioSources grouped by layer; each layer is muted on its own.
/// </summary>
public class NorsalixSoundManager : MonoBehaviour
{
	public static NorsalixSoundManager Instance = null;

	private Dictionary<SoundLayer, List<AudioSource>> layerSources = new Dictionary<SoundLayer, List<AudioSource>>();
	private HashSet<SoundLayer> mutedLayers = new HashSet<SoundLayer>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Plays on pSource when given, else on a new source. The one-shots of a layer share one source.
	/// </summary>
	public AudioSource PlaySound(string pPath, SoundLayer pLayer, bool pLoop = false, AudioSource pSource = null, float pVolume = 1f)
	{
		List<AudioSource> pSources = GetLayerSources(pLayer);
		if (pSource == null && !pLoop)
		{
			pSource = pSources.Find(nn => !nn.loop);
		}
		if (pSource == null)
		{
			pSource = new GameObject(pLayer + "Sound").AddComponent<AudioSource>();
			pSource.transform.SetParent(transform);
		}
		if (!pSources.Contains(pSource))
		{
			pSources.Add(pSource);
		}
		pSource.clip = Resources.Load<AudioClip>(pPath);
		pSource.loop = pLoop;
		pSource.volume = pVolume;
		pSource.mute = mutedLayers.Contains(pLayer);
		pSource.Play();
		return pSource;
	}

	public void MuteSoundByLayer(SoundLayer pLayer, bool pMute)
	{
		if (pMute)
			mutedLayers.Add(pLayer);
		else
			mutedLayers.Remove(pLayer);
		foreach (AudioSource nnSource in GetLayerSources(pLayer))
		{
			nnSource.mute = pMute;
		}
	}

	List<AudioSource> GetLayerSources(SoundLayer pLayer)
	{
		if (!layerSources.ContainsKey(pLayer))
		{
			layerSources[pLayer] = new List<AudioSource>();
		}
		return layerSources[pLayer];
	}
}
