/*
 * Draws a health bar above the object with immediate-mode GUI. Damage and recovery show it for 3
 * seconds, each new call restarting the countdown, and the bar's length scales with the object's
 * starting HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HPshow : MonoBehaviour
{
	[HideInInspector]
	public bool isPlayer;//判断不是玩家的时候血量显示不同颜色
	[HideInInspector]
	public float HP=100;
	float HPAll;
	bool bloodPlayDO=false;//在血量减少的时候显示血条（3s)
	GameObject cameraOBJ;
	public Texture2D blood_red;
	public Texture2D blood_green;
	public Texture2D blood_black;
	void Start () 
	{
		cameraOBJ=GameObject.FindGameObjectWithTag("MainCamera");
		StartCoroutine(waitHP());
	}
	IEnumerator waitHP()
	{
		yield return new WaitForSeconds(0.1f);
		// HPAll is read 0.1 s after Start, so any HP assigned by other scripts within that window
		// becomes the full-bar value.
		HPAll=HP;
	}
	public void hit(float HPdown)
	{
		HP-=HPdown;
		if(HP<=0)
		{
			HP=0;
			bloodPlayDO=false;
		}
		else
		{
			bloodPlayDO=true;
			StartCoroutine(waitBloodPlay());
		}
	}
	int bloodCount;//每次显示重新计时
	IEnumerator waitBloodPlay()
	{
		// Each call takes a new ticket, and only the coroutine holding the latest ticket hides the
		// bar, so hits at 0 s and 2 s keep it visible until 5 s.
		int count=++bloodCount;
		yield return new WaitForSeconds(3);
		if(count==bloodCount)bloodPlayDO=false;
	}
	public void recover()
	{
		bloodPlayDO=true;
		StartCoroutine(waitBloodPlay());
	}
	void OnGUI()
	{
		if(bloodPlayDO)
		{
			Vector3 pos = new Vector3(transform.position.x,transform.position.y+2f,transform.position.z);  
			Vector2 point = cameraOBJ.GetComponent<Camera>().WorldToScreenPoint(pos);//把世界坐标转换成屏幕坐标，因为GUI的坐标（0,0）在屏幕左上角           
			point=new Vector2(point.x,Screen.height-point.y);//把屏幕左下角坐标（0,0）更改为GUI的屏幕左上角坐标系（0，0）      
			// Length grows with HPAll and screen width: at 1280 px wide and HPAll 100 the bar is
			// 50 px long and 5 px tall.
			float HP_length=Screen.width*HPAll/2/1280;	
			float HP_height = HP_length/10;
			if(HP<0)HP=0;//最后做个判断，如果HP<0  HP=0,  
			float HP_width = HP_length*HP/HPAll; 
			//所有图片都是一节节组成的 所以坐标是自身的中心点 ，不要用Label坐标来计算，Gui.Drawtexture可以单独画图片，可以想像GUI的坐标系是以自己的屏幕为底部，左上角为（0，0）的坐标系  
			GUI.DrawTexture(new Rect(point.x-HP_length/2, point.y-HP_height, HP_length, HP_height),blood_black); 		
			if(isPlayer)
			{
				GUI.DrawTexture(new Rect(point.x-HP_length/2, point.y-HP_height, HP_width, HP_height),blood_red); 
			}
			else
			{
				GUI.DrawTexture(new Rect(point.x-HP_length/2, point.y-HP_height, HP_width, HP_height),blood_green); 
			}
		}
	}
}
