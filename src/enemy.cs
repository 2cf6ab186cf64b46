using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An enemy leader. It spawns its horde in its colour, stronger with the level, gives its name to its
/// name tag and arrow text, colours its name in the UI list like its tag, and walks between the walk
/// points. When its horde is gone it tells gameManage, hides its arrow and goes.
/// </summary>
public class enemy : MonoBehaviour
{
	[HideInInspector]
	public GameObject[] zombieObj;
	[HideInInspector]
	public int zombieCount;
	[HideInInspector]
	public Texture zombieColor;
	[HideInInspector]
	public int level;
	[HideInInspector]
	public string nameText;
	[HideInInspector]
	public GameObject nameInUI;
	public GameObject nameObj;//名字预制体
	public float speed=2;
	public float levelAdd=0.1f;//每关增加10%
	ArrowNameText arrowNameText;
	List<zombie> zombies=new List<zombie>();
	Vector3 walkPos;
	void Start()
	{
		for(int i=0;i<zombieCount;i++)
		{
			Vector3 pos=transform.position+new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f));
			zombie z=Instantiate(zombieObj[Random.Range(0,zombieObj.Length)],pos,Quaternion.identity).GetComponent<zombie>();
			z.target=transform;
			z.life*=1+levelAdd*(level-1);
			z.atk*=1+levelAdd*(level-1);
			z.GetComponent<Renderer>().material.mainTexture=zombieColor;
			zombies.Add(z);
		}
		name n=Instantiate(nameObj,transform.position,Quaternion.identity).GetComponent<name>();
		n.parentObj=transform;
		n.nameText=nameText;
		n.setArrowNameText(arrowNameText);
		arrowNameText.GetComponent<Text>().text=nameText;
		walkPos=transform.position;
		StartCoroutine(waitColor(n));
	}
	IEnumerator waitColor(name n)//名字的颜色在它的Start里才定
	{
		yield return null;
		nameInUI.GetComponent<Text>().color=n.getColor();
	}
	void Update()
	{
		zombies.RemoveAll(z=>!z);
		if(zombies.Count==0)
		{
			FindObjectOfType<gameManage>().enemyDie(nameText);
			arrowNameText.gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		if(Vector3.Distance(transform.position,walkPos)<0.1f)//到了就换一个点
		{
			GameObject[] points=GameObject.FindGameObjectsWithTag("enemyWalkPoint");
			walkPos=points[Random.Range(0,points.Length)].transform.position;
		}
		transform.position=Vector3.MoveTowards(transform.position,walkPos,speed*Time.deltaTime);
	}
	public void setArrowNameText(ArrowNameText ant)
	{
		arrowNameText=ant;
	}
}
