using UnityEngine;

namespace zneGIF
{
	/// <summary>
	/// GIFファイルの読み込み方法をあらわす。
	/// </summary>
	public enum LOAD_METHOD {
		/// <summary>
		/// フレームを一切読み込まない。
		/// </summary>
		NO_FRAME_AT_FIRST	=	0,
		/// <summary>
		/// 少なくとも先頭一枚は読み込む。
		/// </summary>
		ONE_FRAME_AT_FIRST	=	1,
		/// <summary>
		/// すべてのフレームを読み込む。
		/// </summary>
		ALL_FRAME_AT_FIRST	=	2,
	}
}
