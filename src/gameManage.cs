/*
 * Runs one level of the game scene. On start it reads the saved level and coins, spawns that
 * level's enemies at distinct tagged walk points, each with a zombie count, colour and name, then
 * places the player at a remaining point. enemyDie counts kills and, when all are gone, pays the
 * level reward, saves the next level and shows the win panel two seconds later, while gameLose
 * shows the lose panel. Button handlers control time scale, scene reloads and cooldown-locked
 * abilities, and showAd paces ads between levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class gameManage : MonoBehaviour 
{
	/// <summary>
	/// Enemy i gets entry i; enemies beyond the array's length get a random entry.
	/// </summary>
	public Texture[] zombieColor;//僵尸颜色
	[HideInInspector]
	public int[] enemyCountLevel;//每关敌人数量，暂定
	/// <summary>
	/// Set from enemyCountLevel at the end of Start and decremented by enemyDie; the level is won
	/// when it reaches zero.
	/// </summary>
	int enemyCountTemp;//目前场景敌人数量，用来判断胜利
	public int[] zombieCountLevel;//每关初始僵尸数量
	public Text levelText;
	public GameObject[] zombieObj;//僵尸预制体们
	public player playerScript;
	public GameObject gameWinUI;
	public GameObject gameLoseUI;
	public Text showText;//狙击到人之后显示文字
	public Text coinText;//金币计数
	[HideInInspector]
	public int[] rewardLevel;//每关胜利给的奖励金币
	public Text rewardText;//奖励金币显示文本
	[HideInInspector]
	public string[] enemyName;//姓名
	public GameObject nameInUI;
	public float btnRecoverCD;//回复僵尸按钮的时间段
	public float btnAddZombieCD;//增加僵尸按钮的时间段
	[HideInInspector]
	public string[] sceneName;//关卡名
	public GameObject controlTis;
	public GameObject playTis;
	[HideInInspector]
	public bool btnRecoverDO=true;
	[HideInInspector]
	public bool btnAddZombieDO=true;
	int level;
	int levelTempZombieCount;//初始化僵尸数量，用到的数组下标
	int levelTempEnemyCount;//初始化敌人数量，用到的数组下标
	int coinCount;
	/// <summary>
	/// Indexed by enemy order, so it needs at least as many entries as the level has enemies.
	/// </summary>
	public List<ArrowNameText> arrowNameTexts;
	void countCheck()
	{
		// From level 1 the reward is 30 + 20 × level, so level 5 pays 130.
		rewardLevel=new int[31];//赋值初始化
		rewardLevel[0]=0;rewardLevel[1]=50;rewardLevel[2]=70;rewardLevel[3]=90;
		rewardLevel[4]=110;rewardLevel[5]=130;rewardLevel[6]=150;rewardLevel[7]=170;rewardLevel[8]=190;rewardLevel[9]=210;
		rewardLevel[10]=230;rewardLevel[11]=250;rewardLevel[12]=270;rewardLevel[13]=290;rewardLevel[14]=310;
		rewardLevel[15]=330;rewardLevel[16]=350;rewardLevel[17]=370;rewardLevel[18]=390;rewardLevel[19]=410;
		rewardLevel[20]=430;rewardLevel[21]=450;rewardLevel[22]=470;rewardLevel[23]=490;rewardLevel[24]=510;
		rewardLevel[25]=530;rewardLevel[26]=550;rewardLevel[27]=570;rewardLevel[28]=590;rewardLevel[29]=610;rewardLevel[30]=630;

		enemyName=new string[25];
		enemyName[0]="Malcolm";enemyName[1]="Linda";enemyName[2]="Lily";enemyName[3]="Joan";enemyName[4]="Betty";enemyName[5]="Whitney";
		enemyName[6]="Charles";enemyName[7]="Vincent";enemyName[8]="James";enemyName[9]="Gary";enemyName[10]="Mark";enemyName[11]="William";
		enemyName[12]="Henry";enemyName[13]="Martin";enemyName[14]="Bill";enemyName[15]="Joseph";enemyName[16]="Gigi";enemyName[17]="Rachel";
		enemyName[18]="Reese";enemyName[19]="Jennie";enemyName[20]="Michelle";enemyName[21]="Carmen";enemyName[22]="Jeff";
		enemyName[23]="Eric";enemyName[24]="Jackie";

		sceneName=new string[26];
		sceneName[0]="Shanghai";sceneName[1]="Shanghai";sceneName[2]="bombay";sceneName[3]="Nagasaki";sceneName[4]="Busan";
		sceneName[5]="Singapore";sceneName[6]="Chicago";sceneName[7]="London";sceneName[8]="Paris";sceneName[9]="Munich";
		sceneName[10]="Moscow";sceneName[11]="Geneva";sceneName[12]="Turin";sceneName[13]="Sydney";sceneName[14]="Madrid";
		sceneName[15]="Seoul";sceneName[16]="Toronto";sceneName[17]="Kuala Lumpur";sceneName[18]="Milan";sceneName[19]="Jakarta";
		sceneName[20]="Taipei";sceneName[21]="St Paul";sceneName[22]="Mexico City";sceneName[23]="Vienna";sceneName[24]="Bragg";
		sceneName[25]="Melbourne";

		// Levels from 7 upward all use the last entry, 7 targets.
		enemyCountLevel=new int[8];//通关需要杀的目标数
		enemyCountLevel[0]=1;
		enemyCountLevel[1]=1;
		enemyCountLevel[2]=2;
		enemyCountLevel[3]=3;
		enemyCountLevel[4]=4;
		enemyCountLevel[5]=5;
		enemyCountLevel[6]=6;
		enemyCountLevel[7]=7;
	}
	void Start () 
	{
		countCheck();
		//加载游戏场景，会重置
		level=PlayerPrefs.GetInt("level");
		if(level==0)
		{
			PlayerPrefs.SetInt("level",1);
			level=1;
		}
		Umeng.GA.StartLevel("Level  "+level);
		if(controlTis!=null&&level==1)
		{
			controlTis.SetActive(true);
		}
		if(playTis!=null&&level==1)
		{
			playTis.SetActive(true);
		}

		levelText.text="Level  "+level;
		coinCount=PlayerPrefs.GetInt("coin");
		coinText.text=""+coinCount;
		GameObject[] enemyWalkPoints=GameObject.FindGameObjectsWithTag("enemyWalkPoint");
		// Levels past the table reuse its last row; with 8 entries, level 10 uses index 7.
		levelTempZombieCount=level;
		if(levelTempZombieCount>=zombieCountLevel.Length)
		{
			levelTempZombieCount=zombieCountLevel.Length-1;
		}
		levelTempEnemyCount=level;
		if(levelTempEnemyCount>=enemyCountLevel.Length)
		{
			levelTempEnemyCount=enemyCountLevel.Length-1;
		}
		for(int i=0;i<enemyCountLevel[levelTempEnemyCount];i++)//设置敌人
		{
			// Only active objects are found, and the chosen point is deactivated at the loop's
			// end, so each enemy gets a different point.
			GameObject[] freeWalkPoints=GameObject.FindGameObjectsWithTag("enemyWalkPoint");
			Transform randomwalkPoint=freeWalkPoints[Random.Range(0,freeWalkPoints.Length)].transform;
			enemy e=Instantiate(Resources.Load("enemyTarget")as GameObject,randomwalkPoint.position,Quaternion.identity).GetComponent<enemy>();
			e.zombieObj=zombieObj;
			// Random.Range on ints excludes the upper bound, so a base of 5 gives 3 to 6 zombies.
			e.zombieCount=Random.Range(zombieCountLevel[levelTempZombieCount]-2,zombieCountLevel[levelTempZombieCount]+2);
			if(i>=zombieColor.Length)//如果关卡中敌人数量超过预制体数量的话，取随机预制体
			{
				e.zombieColor=zombieColor[Random.Range(0,zombieColor.Length)];
			}
			else
			{
				e.zombieColor=zombieColor[i];
			}
			e.level=level;
			e.setArrowNameText(arrowNameTexts[i]);
			// The names are split into equal blocks, one per enemy, so two enemies never share a
			// name. With 25 names and 3 enemies, a block is 8 and enemy 1 draws from indices 8 to 15.
			int nameBlock=enemyName.Length/enemyCountLevel[levelTempEnemyCount];
			e.nameText=enemyName[Random.Range(i*nameBlock,i*nameBlock+nameBlock)];

			GameObject nameInUITemp=Instantiate(nameInUI,nameInUI.transform.position,Quaternion.identity);
			nameInUITemp.GetComponent<Text>().text=e.nameText;
			nameInUITemp.SetActive(true);
			// SetParent keeps world scale by default, which can change localScale, so it is reset
			// to 1 afterwards.
			nameInUITemp.transform.SetParent(nameInUI.transform.parent);
			nameInUITemp.transform.localScale=new Vector3(1,1,1);
			e.nameInUI=nameInUITemp;

			randomwalkPoint.gameObject.SetActive(false);//随机设置敌人位置
		}
		playerScript.zombieObj=zombieObj;
		// Enemy points are still deactivated here, so the player starts on a point no enemy took.
		GameObject[] playerWalkPoints=GameObject.FindGameObjectsWithTag("enemyWalkPoint");
		Transform playerWalkPoint=playerWalkPoints[Random.Range(0,playerWalkPoints.Length)].transform;
		playerScript.gameObject.transform.position=playerWalkPoint.position;//随机设置玩家初始位置
		playerScript.begin();
		// Uses the array captured before spawning, since deactivated points can no longer be found
		// by tag.
		for(int i=0;i<enemyWalkPoints.Length;i++)//重新显示出所有的点
		{
			enemyWalkPoints[i].SetActive(true);
		}
		enemyCountTemp=enemyCountLevel[levelTempEnemyCount];
		AdmobHelper.Instance().ShowBanner();
	}
	/// <summary>
	/// btnRestart and btnNext reload the same scene; which level is played comes from the saved
	/// level, which enemyDie has already advanced after a win.
	/// </summary>
	public void btnRestart()//重启游戏
	{
		// timeScale survives scene loads, so it is reset here in case btnPause set it to 0.
		Time.timeScale=1;
		SceneManager.LoadScene("game");
	}
	public void btnPause()//暂停
	{
		Time.timeScale=0;
	}
	public void btnResume()//继续
	{
		Time.timeScale=1;
	}
	public void btnMain()//主菜单	
	{
		Time.timeScale=1;
		SceneManager.LoadScene("main");
	}
	public void btnNext()//下一关
	{
		Time.timeScale=1;
		SceneManager.LoadScene("game");
	}
	public void btnRecover(btnLock btnL)//一键回复所有玩家僵尸
	{
		if(btnRecoverDO)
		{
			btnRecoverDO=false;
			// The lock gets its name and cooldown here; only zombies flagged as the player's are
			// then recovered.
			btnL.begin();
			btnL.btnName="btnRecover";//设置btnLock
			btnL.CD=btnRecoverCD;
			GameObject[] zombies=GameObject.FindGameObjectsWithTag("zombie");
			foreach(GameObject z in zombies)
			{
				zombie zombieScript=z.GetComponent<zombie>();
				if(zombieScript.isPlayer)
				{
					zombieScript.recover();
				}
			}
		}
	}
	public void btnAddZombie(btnLock btnL)//增加一只僵尸
	{
		if(btnAddZombieDO)
		{
			btnAddZombieDO=false;
			btnL.begin();
			btnL.btnName="btnAddZombie";//设置btnLock
			btnL.CD=btnAddZombieCD;
			playerScript.addZombie();
		}
	}
	void Update () 
	{
		// Pressing Delete erases all saved PlayerPrefs, including level and coins.
		if(Input.GetKeyDown(KeyCode.Delete))
		{
			PlayerPrefs.DeleteAll();
		}
	}
	public void coinAdd()//得到金币时调用
	{
		coinCount++;
		coinText.text=""+coinCount;
	}

	int showTextCount;
	/// <summary>
	/// Same ticket scheme as HPshow: only the most recent call hides the text, 1.7 s after it.
	/// </summary>
	IEnumerator waitShowText()
	{
		int count=++showTextCount;
		yield return new WaitForSeconds(1.7f);
		if(count==showTextCount)showText.gameObject.SetActive(false);
	}
	public void enemyDie(string enemyName)//敌人死亡调用该函数判断游戏是否胜利
	{
		enemyCountTemp--;
		// Turning the text off and on again restarts it; only the latest death's timer hides it.
		showText.gameObject.SetActive(false);
		showText.gameObject.SetActive(true);
		showText.text=enemyName+"<color=#81C194FF><size=90>'s Zombies Destroyed</size></color>";
		StartCoroutine(waitShowText());
		if(enemyCountTemp<=0)
		{
			StartCoroutine(waitGameWin());
			// Levels past 30 clamp to the last reward, so level 40 pays 630.
			int rewardLevelTemp=level;//防止超出数组长度了，下标的数组长度是31，所以设置是30
			if(rewardLevelTemp>=rewardLevel.Length)
			{
				rewardLevelTemp=rewardLevel.Length-1;
			}
			rewardText.text="+"+rewardLevel[rewardLevelTemp];
			coinCount+=rewardLevel[rewardLevelTemp];
			PlayerPrefs.SetInt("coin",coinCount);
			// waitGameWin reads level 2 seconds later, after this increment, so FinishLevel
			// reports level-1, the level just won.
			level++;
			PlayerPrefs.SetInt("level",level);
		}
	}
	IEnumerator waitGameWin()
	{
		yield return new WaitForSeconds(2);
		gameWinUI.SetActive(true);
		showAd();
		Umeng.GA.FinishLevel("Level  "+(level-1));
	}
	public void gameLose()//玩家死亡调用该函数判断游戏是否失败
	{
		StartCoroutine(waitGameLose());
		// Coins gained in the lost level are saved, but level is not, so the same level is
		// replayed.
		PlayerPrefs.SetInt("coin",coinCount);
	}
	IEnumerator waitGameLose()
	{
		yield return new WaitForSeconds(2);
		gameLoseUI.SetActive(true);
		showAd();
		AdmobHelper.Instance().ShowInterstitial();
		Umeng.GA.FailLevel("Level  "+level);
	}
	string vCount="vCount";
	void videoComplete(int complete)
	{

	}
	/// <summary>
	/// When key_a is 2, a counter kept in PlayerPrefs makes every fifth call show a rewarded video
	/// if one is ready, or an interstitial if not, and the other calls show nothing. Otherwise
	/// every call shows an interstitial.
	/// </summary>
	void showAd()
	{
		if(UnityJsonHelper.key_a==2)
		{
			int adCount=PlayerPrefs.GetInt(vCount,0);
			adCount++;
			if(adCount>=5)
			{
				if(UnityMyHelper.Instance().readyRewardVideo())
				{
					UnityMyHelper.Instance().ShowAd(videoComplete);
				}
				else
				{
					AdmobHelper.Instance().ShowInterstitial();
				}
				adCount=0;
			}
			PlayerPrefs.SetInt(vCount,adCount);
		}
		else
		{
			AdmobHelper.Instance().ShowInterstitial();
		}
	}
}
