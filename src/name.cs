/*
 * Keeps a coloured name label above a parent object and shares its colour with an arrow label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class name : MonoBehaviour 
{
	public Transform parentObj;
	public List<Color>colorList=new List<Color>();
	public string nameText;
	ArrowNameText arrowNameText;
	void Start () 
	{
		Color c=colorList[Random.Range(0,colorList.Count)];
		transform.Find("nameText").gameObject.GetComponent<TextMesh>().color=c;
		transform.Find("nameText").gameObject.GetComponent<TextMesh>().text=""+nameText;
		// setArrowNameText must be called before Start runs, since the chosen colour is passed to
		// arrowNameText here.
		arrowNameText.setColor(c);
	}
	void FixedUpdate () 
	{
		if(parentObj)//获取父物体的位置，然后把名字显示在父物体正上方
		{
			// The label sits at the parent's position shifted back by half its z scale, and
			// removes itself once the parent is destroyed.
			transform.position=new Vector3(parentObj.position.x,parentObj.position.y,parentObj.position.z-parentObj.localScale.z/2);
		}
		else//避免read only的父物体被删掉，脚本报错
		{
			Destroy(gameObject);
		}
	}
	public Color getColor()
	{
		return transform.Find("nameText").gameObject.GetComponent<TextMesh>().color;
	}
	public void setArrowNameText(ArrowNameText ant)
	{
		arrowNameText=ant;
	}
}
