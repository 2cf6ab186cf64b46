using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One zombie of a horde. An opposing zombie in sight is chased and, in reach, hit about once a
/// second; otherwise it walks after its target and stops near it. Its HP is kept by its HPshow.
/// </summary>
public class zombie : MonoBehaviour
{
	[HideInInspector]
	public Transform target;//跟随的目标
	[HideInInspector]
	public bool isPlayer;
	public float life=100;//满血量
	public float atk=10;
	public float speed=5;
	public float sightRange=6;
	public float atkRange=1.2f;
	public float stopRange=2;
	HPshow hpShow;
	float atkTime;
	void Start()
	{
		hpShow=GetComponent<HPshow>();
		hpShow.isPlayer=isPlayer;
		hpShow.HP=life;
	}
	void Update()
	{
		if(hpShow.HP<=0)
		{
			if(!isPlayer)
			{
				FindObjectOfType<gameManage>().coinAdd();
			}
			Destroy(gameObject);
			return;
		}
		atkTime+=Time.deltaTime;
		zombie other=findOther();
		if(other!=null)
		{
			if(Vector3.Distance(transform.position,other.transform.position)>atkRange)
			{
				moveTo(other.transform.position);
			}
			else if(atkTime>=1)
			{
				atkTime=0;
				other.GetComponent<HPshow>().hit(atk);
			}
		}
		else if(target&&Vector3.Distance(transform.position,target.position)>stopRange)
		{
			moveTo(target.position);
		}
	}
	void moveTo(Vector3 pos)
	{
		transform.position=Vector3.MoveTowards(transform.position,pos,speed*Time.deltaTime);
	}
	zombie findOther()//视野内最近的对方僵尸
	{
		zombie nearest=null;
		float dis=sightRange;
		foreach(GameObject z in GameObject.FindGameObjectsWithTag("zombie"))
		{
			zombie zs=z.GetComponent<zombie>();
			float d=Vector3.Distance(transform.position,z.transform.position);
			if(zs.isPlayer!=isPlayer&&d<=dis)
			{
				nearest=zs;
				dis=d;
			}
		}
		return nearest;
	}
	public void recover()
	{
		hpShow.HP=life;
		hpShow.recover();
	}
}
