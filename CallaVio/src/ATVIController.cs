/*
 * Declares the controller lifecycle: initialize, per-frame and late-frame updates, then release.
 */
using UnityEngine;

/// <summary>
/// 
/// 
/// 控制器提供得接口
/// 
/// 
/// </summary>
public interface ATVIController {
	void Init();
	void Update();
	void LateUpdate();
	void Release();
}
