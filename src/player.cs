using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's leader. It moves with the axes and leads a horde of the owned zombie types, each
/// raised by its saved upgrade levels. When the horde is gone it tells gameManage once.
/// </summary>
public class player : MonoBehaviour
{
	[HideInInspector]
	public GameObject[] zombieObj;//僵尸预制体们
	public int zombieCount=5;//初始僵尸数量
	public float speed=4;
	public float levelAdd=0.1f;//每升一级增加10%
	List<zombie> zombies=new List<zombie>();
	bool loseDO;
	public void begin()
	{
		for(int i=0;i<zombieCount;i++)
		{
			addZombie();
		}
		loseDO=true;
	}
	public void addZombie()//从已拥有的僵尸中随机增加一只
	{
		List<int> owned=new List<int>();
		for(int i=0;i<zombieObj.Length;i++)
		{
			if(PlayerPrefs.GetInt("zombie"+i)==1)
			{
				owned.Add(i);
			}
		}
		if(owned.Count==0)
		{
			return;
		}
		int n=owned[Random.Range(0,owned.Count)];
		Vector3 pos=transform.position+new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f));
		zombie z=Instantiate(zombieObj[n],pos,Quaternion.identity).GetComponent<zombie>();
		z.target=transform;
		z.isPlayer=true;
		z.life*=1+levelAdd*PlayerPrefs.GetInt("zombieLifeLevel"+n);
		z.atk*=1+levelAdd*PlayerPrefs.GetInt("zombieAtkLevel"+n);
		z.speed*=1+levelAdd*PlayerPrefs.GetInt("speedLevel");
		zombies.Add(z);
	}
	void Update()
	{
		transform.position+=new Vector3(Input.GetAxis("Horizontal"),0,Input.GetAxis("Vertical"))*speed*Time.deltaTime;
		zombies.RemoveAll(z=>!z);
		if(loseDO&&zombies.Count==0)
		{
			loseDO=false;
			FindObjectOfType<gameManage>().gameLose();
		}
	}
}
