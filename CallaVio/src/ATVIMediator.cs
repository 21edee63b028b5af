using UnityEngine;

/// <summary>
/// 
/// 
/// 中介者接口 ( 负责交通和维护Model,View )
/// 
/// 
/// </summary>
public interface ATVIMediator {
	/// <summary>
	/// Same Init, Update and Release cycle as ATVIController, but without LateUpdate.
	/// </summary>
	void Init();
	void Update();
	void Release();
	void ShowView();
	void HideView();
}
