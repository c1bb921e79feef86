using UnityEngine;

// 每日签到
public class MrQianDao : MonoBehaviour
{
}
