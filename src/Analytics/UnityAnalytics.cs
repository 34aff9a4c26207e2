using UnityEngine.Events;

namespace Analytics
{
	/// <summary>
	/// 表示するログの詳細度を示す列挙子.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// 表示するログは無い.
		/// </summary>
		None = 0,
		/// <summary>
		/// 重要なエラーログのみ.
		/// </summary>
		CriticalOnly = 1,
		/// <summary>
		/// 詳細なデバッグ用ログ.
		/// </summary>
		Debug = 2,
		/// <summary>
		/// エラーが出ない限り常にログを表示する.
		/// </summary>
		All = 3,
	}
	/// <summary>
	/// ユーザ性別も示す列挙子.
	/// </summary>
	public enum UserGender
	{
		/// <summary>
		/// 性別は決まっていない.
		/// </summary>
		None = 0,
		/// <summary>
		/// 男性.
		/// </summary>
		Male = 1,
		/// <summary>
		/// 女性.
		/// </summary>
		Female = 2,
	}

	/// <summary>
	/// Unity Analytics 経由でのイベント記録の結果を示す列挙子.
	/// </summary>
	public enum EventRecordStatus
	{
		/// <summary>
		/// 記録に失敗した.
		/// ネットワークやCPU負荷に問題が無いか確認してみると良い.
		/// </summary>
		Failed = 0,
		/// <summary>
		/// 記録に成功.
		/// </summary>
		Recorded = 1,
		/// <summary>
		/// ユニーク値が最大数を超えた.
		/// </summary>
		UniqueCountExceeded = 2,
		/// <summary>
		/// キーバリューのパラメータの数が多すぎる.
		/// </summary>
		ParamsCountExceeded = 3,
		/// <summary>
		/// 今記録は出来ない.
		/// </summary>
		LogCountExceeded = 4,
		/// <summary>
		/// 記録が遅延している.
		/// </summary>
		LoggingDelayed = 5,
	}
}
