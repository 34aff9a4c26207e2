using UnityEngine;
using UnityEngine.Events;

namespace Moments
{
	/// <summary>
	/// 録画のステータスを表す列挙子.
	/// </summary>
	public enum RecorderState
	{
		/// <summary>
		/// 録画中.
		/// </summary>
		Recording = 0,
		/// <summary>
		/// 録画を一時中断中（もしくはストップ中）.
		/// </summary>
		Paused = 1,
		/// <summary>
		/// 録画データの後処理中.
		/// </summary>
		PreProcessing = 2,
	}
}
