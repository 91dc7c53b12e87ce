using UnityEngine;

/// <summary>
/// What UIMember_info's prefab holds beyond its fields: the promote/demote entry (goUp_Down) is in
/// the host's part (goAdmin) and the kick button (goKick) in the kick part (goKickMem), the parts
/// the card shows or hides by the viewer's rank.
/// </summary>
public class UIMember_infoPrefab : MonoBehaviour
{
	// 占位体补上：升降管理员、踢出按钮在各自的父节点里
	public static void Complete(GameObject go)
	{
		UIMember_info form = go.GetComponent<UIMember_info>();
		form.goUp_Down.transform.parent = form.goAdmin.transform;
		form.goKick.transform.parent = form.goKickMem.transform;
	}
}
