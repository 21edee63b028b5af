using UnityEngine;

/// <summary>
/// 
/// 
/// 视图调节接口（负责渲染和显示）
/// 
/// 
/// </summary>
public interface ATVIView {
	/// <summary>
	/// Rendering, through Draw, and visibility, through Show and Hide, are separate calls.
	/// </summary>
	void Draw();
	void Show();
	void Hide();
}
