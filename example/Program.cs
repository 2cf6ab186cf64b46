// The host's part that Unity plays for the game: it registers the scenes "main" and "game" and the
// prefabs with just the objects and inspector values that the scripts use (art is blank), loads
// "main", and reads commands from standard input: a public method's name clicks that button (a
// btnLock argument is the lock on that button), "key Delete" or "key Keypad1" presses a key,
// "move H V" sets the axes, "wait S" runs S seconds of frames. After each command it prints the
// active UI texts, the health bars drawn, and where the player and the enemies are with the zombies
// left on each side; the log lines are printed as they come.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// The three zombie prefabs, built once in Setup and handed to both scenes' managers; once
	/// registered they are off the scene list, so they never run and are never found by tag.
	/// </summary>
	static GameObject[] zombies;
	public static void Main()
	{
		Setup();
		// Loading only builds the scene; the frame after it runs Awake and Start of the new
		// scripts, so the first report shows the menu as it stands after start-up.
		Engine.LoadScene("main");
		Engine.Frame();
		report();
		string line;
		while((line=System.Console.ReadLine())!=null)
		{
			if(line.Trim()!="")
			{
				System.Console.WriteLine("> "+line);
				command(line.Trim().Split(' '));
				report();
			}
		}
	}
	public static void Setup()
	{
		zombies=new GameObject[3];
		for(int i=0;i<zombies.Length;i++)
		{
			// Stats grow with the index: zombie0 gets life 100 and atk 10, zombie1 120 and 14,
			// zombie2 140 and 18.
			GameObject z=zombies[i]=new GameObject("zombie"+i);
			z.tag="zombie";
			zombie zs=z.AddComponent<zombie>();
			zs.life=100+20*i;
			zs.atk=10+4*i;
			HPshow h=z.AddComponent<HPshow>();
			h.blood_red=blank("blood_red");
			h.blood_green=blank("blood_green");
			h.blood_black=blank("blood_black");
			// enemy sets the material texture on each spawned copy to its horde colour, so every
			// zombie prefab needs a Renderer.
			z.AddComponent<Renderer>();
			Engine.RegisterPrefab(z.name,z);
		}
		Engine.RegisterPrefab("FX/Birth_fx",new GameObject("Birth_fx"));
		GameObject tag=new GameObject("name");
		name n=tag.AddComponent<name>();
		n.colorList=new List<Color>{new Color(1,0,0),new Color(0,0,1),new Color(1,1,0),new Color(1,0,1)};
		// The child is attached before the tag is registered, so RegisterPrefab takes it off the
		// scene list along with its parent.
		obj("nameText",tag).AddComponent<TextMesh>();
		Engine.RegisterPrefab("name",tag);
		GameObject e=new GameObject("enemyTarget");
		e.AddComponent<enemy>().nameObj=tag;
		Engine.RegisterPrefab("enemyTarget",e);
		Engine.RegisterScene("main",buildMain);
		Engine.RegisterScene("game",buildGame);
	}
	static Texture2D blank(string name)
	{
		Texture2D t=new Texture2D();
		t.name=name;
		return t;
	}
	/// <summary>
	/// The object is parented before it is activated or hidden, so one created inactive, or under a
	/// hidden parent, reads as hidden through activeInHierarchy to report, click and the frame
	/// loop.
	/// </summary>
	static GameObject obj(string name,GameObject parent=null,bool active=true)
	{
		GameObject g=new GameObject(name);
		if(parent!=null)
		{
			g.transform.SetParent(parent.transform);
		}
		g.SetActive(active);
		return g;
	}
	static Text text(string name,GameObject parent=null,string s="",bool active=true)
	{
		Text t=obj(name,parent,active).AddComponent<Text>();
		t.text=s;
		return t;
	}
	static void camera()
	{
		GameObject c=obj("Main Camera");
		c.tag="MainCamera";
		c.AddComponent<Camera>().transform.position=new Vector3(0,30,0);
	}
	static void buildMain()
	{
		camera();
		mainManage m=obj("mainManage").AddComponent<mainManage>();
		m.propertyUI=obj("propertyUI");
		m.coinText=text("coinText");
		// Objects under propertyUI or lockText hide with their parent, since activeInHierarchy
		// checks every parent; btnUpgradeSpeed and speedSlider sit at the root, outside
		// propertyUI.
		m.pieceTextAtk=text("pieceTextAtk",obj("btnUpgradeAtk",m.propertyUI));
		m.pieceTextLife=text("pieceTextLife",obj("btnUpgradeLife",m.propertyUI));
		m.pieceTextSpeed=text("pieceTextSpeed",obj("btnUpgradeSpeed"));
		m.succesText=text("succesText",null,"",false);
		m.skillText=text("skillText");
		m.skillStr=new[]{"Bites hard","Tough hide","Strong bite"};
		m.lockText=obj("lockText");
		m.unlockText=text("unlockText",m.lockText);
		m.zombieXS=new[]{1f,1.5f,2f};
		m.lifeSlider=obj("lifeSlider",m.propertyUI).AddComponent<Slider>();
		m.atkSlider=obj("atkSlider",m.propertyUI).AddComponent<Slider>();
		m.speedSlider=obj("speedSlider").AddComponent<Slider>();
		m.zombieObj=zombies;
		m.noMoneyUI=text("noMoneyUI",null,"Not enough coins",false).gameObject;
		m.zombieUnlockLevel=new[]{0,3,6};
		m.createPoint=obj("createPoint").transform;
		m.target=obj("target").transform;
		m.target.position=new Vector3(0,0,3);
	}
	static void buildGame()
	{
		camera();
		gameManage m=obj("gameManage").AddComponent<gameManage>();
		m.zombieColor=new Texture[]{blank("red"),blank("blue"),blank("yellow"),blank("purple")};
		m.zombieCountLevel=new[]{4,4,5,6,7,8,9,10};
		m.levelText=text("levelText");
		m.zombieObj=zombies;
		m.playerScript=obj("player").AddComponent<player>();
		m.gameWinUI=obj("gameWinUI",null,false);
		text("winText",m.gameWinUI,"You Win");
		m.rewardText=text("rewardText",m.gameWinUI);
		m.gameLoseUI=obj("gameLoseUI",null,false);
		text("loseText",m.gameLoseUI,"You Lose");
		m.showText=text("showText",null,"",false);
		m.coinText=text("coinText");
		m.nameInUI=text("nameInUI",obj("nameList"),"",false).gameObject;
		m.btnRecoverCD=10;
		m.btnAddZombieCD=5;
		m.controlTis=text("controlTis",null,"Steer your horde with the arrows",false).gameObject;
		m.playTis=text("playTis",null,"Destroy every enemy horde",false).gameObject;
		m.arrowNameTexts=new List<ArrowNameText>();
		// Each arrow text is one object with both a Text and an ArrowNameText, because setColor
		// and enemy reach the Text through GetComponent on that same object.
		for(int i=0;i<7;i++)
		{
			m.arrowNameTexts.Add(text("arrowNameText"+i).gameObject.AddComponent<ArrowNameText>());
		}
		for(int i=0;i<8;i++)
		{
			GameObject p=obj("enemyWalkPoint"+i);
			p.tag="enemyWalkPoint";
			// Eight points in a 4 by 2 grid: i%4 picks x from -22.5, -7.5, 7.5 and 22.5, and i<4
			// picks z -7.5, otherwise 7.5, so point 5 sits at (-7.5, 0, 7.5).
			p.transform.position=new Vector3(15*(i%4)-22.5f,0,i<4?-7.5f:7.5f);
		}
		// click looks a button up by the name of the method it calls, so a method named btnRecover
		// or btnAddZombie that takes an argument gets the btnLock on these objects.
		obj("btnRecover").AddComponent<btnLock>();
		obj("btnAddZombie").AddComponent<btnLock>();
	}
	public static void command(string[] a)
	{
		if(a[0]=="key")
		{
			// Enum.Parse takes only the names Delete and Keypad1; the key is down only during the
			// one frame run here, because Frame clears the keys at its end.
			Input.PressKey((KeyCode)System.Enum.Parse(typeof(KeyCode),a[1]));
			Engine.Frame();
		}
		else if(a[0]=="move")
		{
			Input.SetAxis("Horizontal",float.Parse(a[1]));
			Input.SetAxis("Vertical",float.Parse(a[2]));
		}
		else if(a[0]=="wait")
		{
			Engine.Run(float.Parse(a[1]));
		}
		else
		{
			click(a[0]);
			// A scene change asked for through SceneManager loads at the end of the first frame,
			// and the second frame runs the new scene's Start before the report.
			Engine.Frame();
			Engine.Frame();
		}
	}
	// A button that is hidden can't be clicked.
	static void click(string method)
	{
		GameObject button=Engine.objects.Find(g=>g.name==method);
		// The two managers live in different scenes, so the method is looked up on whichever one
		// is active.
		MonoBehaviour m=Object.FindObjectOfType<mainManage>();
		if(!m)
		{
			m=Object.FindObjectOfType<gameManage>();
		}
		MethodInfo mi=m.GetType().GetMethod(method);
		// Only an object that exists and is hidden blocks the call; a method with no object of its
		// name is still invoked.
		if(mi==null||button!=null&&!button.activeInHierarchy)
		{
			System.Console.WriteLine("no button "+method+" here");
			return;
		}
		mi.Invoke(m,mi.GetParameters().Length>0?new object[]{button.GetComponent<btnLock>()}:null);
	}
	static void report()
	{
		List<string> ui=new List<string>();
		foreach(GameObject g in Engine.objects)
		{
			Text t=g.GetComponent<Text>();
			Slider s=g.GetComponent<Slider>();
			if(g.activeInHierarchy&&t!=null&&t.text!="")
			{
				ui.Add(g.name+": "+t.text);
			}
			if(g.activeInHierarchy&&s!=null)
			{
				ui.Add(g.name+": "+s.value.ToString("0.0"));
			}
		}
		System.Console.WriteLine("scene "+Engine.scene+" | "+string.Join(" | ",ui));
		int mine=0,theirs=0;
		// Prefabs are off the scene list, so they are not counted; in the menu every non-player
		// zombie is printed as a preview, and in the game it is counted as an enemy's.
		foreach(GameObject z in GameObject.FindGameObjectsWithTag("zombie"))
		{
			if(z.GetComponent<zombie>().isPlayer)
			{
				mine++;
			}
			else if(Engine.scene=="main")
			{
				System.Console.WriteLine("preview "+z.name+(z.transform.Find("Birth_fx")?" with birth effect":""));
			}
			else
			{
				theirs++;
			}
		}
		player p=Object.FindObjectOfType<player>();
		if(!p)
		{
			return;
		}
		List<string> enemies=new List<string>();
		foreach(GameObject g in Engine.objects)
		{
			enemy e=g.GetComponent<enemy>();
			if(e)
			{
				enemies.Add(e.nameText+" at "+g.transform.position);
			}
		}
		// The bar counts are the blood_red and blood_green textures that OnGUI drew in the last
		// frame, matched by the names that blank gave them.
		System.Console.WriteLine("player at "+p.transform.position+" with "+mine+" zombies | enemies: "+string.Join(", ",enemies)+" with "+theirs+" zombies | bars red "+GUI.drawn.FindAll(t=>t.name=="blood_red").Count+", green "+GUI.drawn.FindAll(t=>t.name=="blood_green").Count);
	}
}
