using UnityEngine;

/// <summary>
/// 
/// 
/// 服务调节器接口 ( 负责服务器请求和后处理 )
/// 
/// 
/// </summary>
public interface ATVIService {
	string Name { get; set; }
	/// <summary>
	/// The tests pass their own MonoBehaviour as the shell.
	/// </summary>
	void Request( MonoBehaviour _shell );
}
