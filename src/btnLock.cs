using System.Collections;
using UnityEngine;

/// <summary>
/// Locks a button after a click: CD seconds of game time later it sets gameManage's flag for the
/// button named btnName back to true.
/// </summary>
public class btnLock : MonoBehaviour
{
	[HideInInspector]
	public string btnName;
	[HideInInspector]
	public float CD;
	public void begin()
	{
		StartCoroutine(waitCD());
	}
	IEnumerator waitCD()
	{
		yield return null;//btnName和CD在begin之后才设置
		yield return new WaitForSeconds(CD);
		gameManage gm=FindObjectOfType<gameManage>();
		if(btnName=="btnRecover")
		{
			gm.btnRecoverDO=true;
		}
		else if(btnName=="btnAddZombie")
		{
			gm.btnAddZombieDO=true;
		}
	}
}
