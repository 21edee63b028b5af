using UnityEngine;

/// <summary>
/// 
/// 
/// 模型接口
/// 
/// 
/// </summary>

public interface ATVIModel {
	/// <summary>
	/// This is the only member, and the interface exposes no data accessors.
	/// </summary>
	void Refresh();
}
