// Stand-in for the zneGIF plug-in's player component (the plug-in is not to be had): downloads a
// GIF (or a still PNG/JPEG), decodes every frame with StbImageSharp and plays the frames by their
// delays, looping, into the first material of the object's renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using UnityEngine;
using zneGIF;

public class zneGifAnimation : MonoBehaviour
{
	public Clip _clip = new Clip();
	int frame;
	float shown;

	public void LoadGifClipByUrl(string url)
	{
		_clip = new Clip { status = Clip.STATUS.LOADING };
		StartCoroutine(Load(url, _clip));
	}

	IEnumerator Load(string url, Clip clip)
	{
		WWW www = new WWW(url);
		yield return www;
		if (clip != _clip) yield break;
		if (www.error != null)
			clip.error = www.error;
		else
		{
			try
			{
				string name = url.Split('?')[0];
				Decode(www.bytes, name.Substring(name.LastIndexOf('/') + 1), clip);
				if (clip.frames.Length == 0) clip.error = "no frames in " + url;
			}
			catch (Exception e)
			{
				clip.error = "cannot decode " + url + ": " + e.Message;
			}
		}
		frame = 0;
		shown = 0;
		if (clip.error == null) Show(clip.frames[0]);
		clip.status = Clip.STATUS.DONE;
	}

	static void Decode(byte[] bytes, string name, Clip clip)
	{
		var frames = new List<Texture2D>();
		var delays = new List<float>();
		bool gif = bytes.Length > 3 && bytes[0] == 'G' && bytes[1] == 'I' && bytes[2] == 'F';
		IEnumerable<ImageResult> images = gif
			? ImageResult.AnimatedGifFramesFromStream(new MemoryStream(bytes), ColorComponents.RedGreenBlueAlpha)
			: new[] { ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha) };
		foreach (ImageResult image in images)
		{
			var texture = new Texture2D(image.Width, image.Height);
			texture.LoadRawRGBA(image.Width, image.Height, image.Data);
			texture.name = name + "#" + frames.Count;
			frames.Add(texture);
			// Like browsers, a delay of 10 ms or less plays as 100 ms.
			int ms = image is AnimatedFrameResult f ? f.DelayInMs : 0;
			delays.Add((ms <= 10 ? 100 : ms) / 1000f);
		}
		clip.frames = frames.ToArray();
		clip.delays = delays.ToArray();
	}

	void Update()
	{
		Clip clip = _clip;
		if (clip.status != Clip.STATUS.DONE || clip.frames.Length < 2) return;
		shown += Time.deltaTime;
		int before = frame;
		while (shown >= clip.delays[frame])
		{
			shown -= clip.delays[frame];
			frame = (frame + 1) % clip.frames.Length;
		}
		if (frame != before) Show(clip.frames[frame]);
	}

	void Show(Texture2D texture)
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer != null && renderer.materials.Length > 0)
			renderer.materials[0].mainTexture = texture;
	}
}
