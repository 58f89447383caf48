using UnityEngine;

/// <summary>
/// 	轮盘上的老虎机变化后的动画挂载，自动销毁
/// </summary>
public class ChangeWildAnim_pre : MonoBehaviour 
{
	//由于播放的是Sprite动画，动画结束以后会销毁自己
	void PlayAnimEnd()
	{
		// Called by name when the sprite animation ends; the object then removes itself.
		Object.Destroy(this.gameObject);
	}
}
