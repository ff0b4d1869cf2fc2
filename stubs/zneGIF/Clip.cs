// Stand-in for the zneGIF plug-in's clip (the plug-in is not to be had): the loaded frames of one
// GIF (or still image), their delays in seconds, the load status and the error text.
using UnityEngine;

namespace zneGIF
{
	public class Clip
	{
		public enum STATUS { NONE, LOADING, DONE }

		internal STATUS status = STATUS.NONE;
		internal string error;
		internal Texture2D[] frames = new Texture2D[0];
		internal float[] delays = new float[0];

		public STATUS GetStatus() { return status; }

		// Null after a good load, else the download error or the decoding failure.
		public string GetError() { return error; }
	}
}
