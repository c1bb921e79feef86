/*
 * Panel base class whose enter, exit and coin-update hooks do nothing until a subclass overrides
 * them.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour
{
	public virtual void OnEnter()
	{
	}

	public virtual void OnExit()
	{
	}

	public virtual void UpdateCoin(double coinnum)
	{
	}
}
