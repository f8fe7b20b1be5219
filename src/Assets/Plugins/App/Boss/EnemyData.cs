using System.Numerics;

/// <summary>
///  配置する敵１体分のデータ。
/// </summary>
public class EnemyData {
	public int ID;					// _EnemySet 内のインデックス
	public int Type;				// 敵の種類（1000以上はボス）
	public int Level;				// ステージの周回数
	public int Progress;			// ボスの通し番号（1始まり、通常の敵は-1）
	public float Scaling;			// 大きさ
	public BigInteger Point;		// 獲得ポイント
	public BigInteger Vital;		// 体力
	public bool Alternately;		// 同じ種類が続いたときの交互表示
	public int SkipBrokeNum;		// 続きから始めたときに飛ばした敵の数
	/// <summary>
	/// 複製
	/// </summary>
	public object Clone() {
		return new EnemyData() {
			ID = ID,
			Type = Type,
			Level = Level,
			Progress = Progress,
			Scaling = Scaling,
			Point = Point,
			Vital = Vital,
			Alternately = Alternately,
			SkipBrokeNum = SkipBrokeNum,
		};
	}
}
