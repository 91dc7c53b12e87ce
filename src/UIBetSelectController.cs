using UnityEngine;

// 百家乐的筹码选择控制器（UIScore 只持有它）
public class UIBetSelectController : MonoBehaviour
{
}
