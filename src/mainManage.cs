/*
 * Runs the main menu: a preview of the selected zombie with per-zombie life and attack upgrades, a
 * shared speed upgrade, and a lock state driven by the saved level. Upgrade costs come from fixed
 * ten-step tables, scaled per zombie by zombieXS, and every purchase is written to PlayerPrefs and
 * then redisplayed through check or checkSpeed. On start it also initialises analytics and ads,
 * fetches a JSON configuration that can re-initialise the ad helpers, and reports an MD5
 * fingerprint of the app's signing certificate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using LitJson;
using System.Text;
using System.Security.Cryptography;

public class mainManage : MonoBehaviour 
{
	public Text coinText;
	/// <summary>
	/// Each pieceText shows the next upgrade's cost; its parent is hidden once that stat reaches
	/// level 10.
	/// </summary>
	public Text pieceTextAtk;//激进值
	public Text pieceTextLife;//生命
	public Text pieceTextSpeed;//速度
	public Text succesText;//升级成功文本
	public Text skillText;//技能文本
	public string[] skillStr;//技能描述
	public Text unlockText;
	public int[] pieceCountSpeed;
	public int[] pieceCountLife;
	public int[] pieceCountAtk;
	/// <summary>
	/// Per-zombie multiplier on life and attack costs; at 1.5, life level 3 costs floor(40 × 1.5) =
	/// 60.
	/// </summary>
	public float[] zombieXS;//价格系数
	public Slider lifeSlider;
	public Slider atkSlider;
	public Slider speedSlider;
	public GameObject[] zombieObj;//僵尸预制体们
	public GameObject propertyUI;
	public GameObject lockText;
	public GameObject noMoneyUI;//金币不足提示
	int zombieNum;
	[HideInInspector]
	public int coinCount;
	/// <summary>
	/// A zombie is unlocked when its entry is at most the saved level, which is the next level to
	/// play.
	/// </summary>
	public int[] zombieUnlockLevel;//解锁等级，通关该等级后解锁
	public Transform createPoint;
	public Transform target;
	int level;
	GameObject zombieTemp;
	int zombieLifeLevel;
	int zombieAtkLevel;
	int speedLevel;

	public int freeCoinCount;//免费金币的每天次数
	public GameObject[] freeCoinBtn;
	public Text[] freeCoinText;
	void Awake()
	{
		// The cached config is applied first so ads can start; GetText may later replace it and
		// re-initialise them.
		UnityJsonHelper.initInfo();//先显示admob内容，不管有没有，没有就再请求一次获取json信息
		AdmobHelper.Instance().initAdmob();
		AdmobHelper.Instance().preLoadAd();
		if(UnityJsonHelper.key_a==2)
		{
			UnityMyHelper.Instance().initUnityAd();
		}
	}
	/// <summary>
	/// Step n costs 50 × (n+1) for speed and 10 × (n+1) for life and attack, so levels run 0 to 10
	/// with 10 as the maximum.
	/// </summary>
	void countCheck()//升级消耗的金币数，10个等级
	{
		pieceCountSpeed=new int[10];
		pieceCountLife=new int[10];
		pieceCountAtk=new int[10];
		pieceCountSpeed[0]=50;
		pieceCountSpeed[1]=100;
		pieceCountSpeed[2]=150;
		pieceCountSpeed[3]=200;
		pieceCountSpeed[4]=250;
		pieceCountSpeed[5]=300;
		pieceCountSpeed[6]=350;
		pieceCountSpeed[7]=400;
		pieceCountSpeed[8]=450;
		pieceCountSpeed[9]=500;
		pieceCountLife[0]=10;
		pieceCountLife[1]=20;
		pieceCountLife[2]=30;
		pieceCountLife[3]=40;
		pieceCountLife[4]=50;
		pieceCountLife[5]=60;
		pieceCountLife[6]=70;
		pieceCountLife[7]=80;
		pieceCountLife[8]=90;
		pieceCountLife[9]=100;
		pieceCountAtk[0]=10;
		pieceCountAtk[1]=20;
		pieceCountAtk[2]=30;
		pieceCountAtk[3]=40;
		pieceCountAtk[4]=50;
		pieceCountAtk[5]=60;
		pieceCountAtk[6]=70;
		pieceCountAtk[7]=80;
		pieceCountAtk[8]=90;
		pieceCountAtk[9]=100;
	}
	void Start () 
	{
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Google play");		
		Umeng.Analytics.SetLogEnabled(false);
		Dictionary<string, string> dict = new Dictionary<string, string> ();
		// Sends the app's package identifier as an analytics event.
		dict["name"]=Application.identifier;
		Umeng.Analytics.Event("package", dict);
		//加载游戏场景，会重置
		countCheck();
		level=PlayerPrefs.GetInt("level");
		if(level==0)
		{
			PlayerPrefs.SetInt("level",1);
			level=1;
		}
		if(PlayerPrefs.GetInt("zombie0")==0)
		{
			PlayerPrefs.SetInt("zombie0",1);
		}
		coinCount=PlayerPrefs.GetInt("coin");
		coinText.text=""+coinCount;
		// check uses zombieNum, which starts at 0, so the first zombie is previewed on entry.
		check();
		checkSpeed();
		AdmobHelper.Instance().HideBanner();
		StartCoroutine(GetText());//获取json信息

		Dictionary<string, string> signDict = new Dictionary<string, string> ();
		signDict["value"]=GetSignatureMD5Hash();
		Umeng.Analytics.Event("sign", signDict);
	}
	public void btnUpgradeSpeed()//速度升级按钮
	{
		// Speed is a single level shared by all zombies, stored under speedLevel; at level 2 it
		// costs 150.
		if(coinCount>=pieceCountSpeed[speedLevel])
		{
			coinCount-=pieceCountSpeed[speedLevel];
			PlayerPrefs.SetInt("coin",coinCount);
			coinText.text=""+coinCount;
			succesText.text="Upgrade Success！";
			// Deactivating then reactivating the text restarts it for repeated upgrades.
			succesText.gameObject.SetActive(false);
			succesText.gameObject.SetActive(true);
			speedLevel++;
			PlayerPrefs.SetInt("speedLevel",speedLevel);
			checkSpeed();
		}
		else
		{
			noMoneyUI.SetActive(true);
		}
	}
	void checkSpeed()//进入该场景检查速度等级，设置slide和pieceText
	{
		speedLevel=PlayerPrefs.GetInt("speedLevel");
		// Each level fills a tenth of the slider, so level 10 fills it.
		speedSlider.value=0.1f*speedLevel;
		if(speedLevel>=10)
		{
			pieceTextSpeed.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			pieceTextSpeed.transform.parent.gameObject.SetActive(true);
			pieceTextSpeed.text=""+pieceCountSpeed[speedLevel];
		}

	}
	/// <summary>
	/// Selection wraps around in both directions over zombieObj.
	/// </summary>
	public void btnPrevious()//僵尸预制体往前选
	{
		zombieNum--;
		if(zombieNum<0)
		{
			zombieNum=zombieObj.Length-1;
		}
		check();
	}
	public void btnNext()//僵尸预制体往后选
	{
		zombieNum++;
		if(zombieNum>zombieObj.Length-1)
		{
			zombieNum=0;
		}
		check();
	}
	void check()//切换僵尸预制体时需要设置该僵尸的属性值
	{
		// Only one preview exists at a time; the birth effect is parented to it so it is destroyed
		// with it.
		if(zombieTemp)
		{
			Destroy(zombieTemp);
		}
		zombieTemp=Instantiate(zombieObj[zombieNum],createPoint.position,createPoint.rotation);
		zombieTemp.GetComponent<zombie>().target=target;
		Instantiate(Resources.Load("FX/Birth_fx")as GameObject,zombieTemp.transform.position,Quaternion.identity).transform.SetParent(zombieTemp.transform);
		skillText.text=""+skillStr[zombieNum];
		// Life and attack levels are stored per zombie, keyed by appending its index, e.g.
		// zombieLifeLevel2.
		zombieLifeLevel=PlayerPrefs.GetInt("zombieLifeLevel"+zombieNum);
		zombieAtkLevel=PlayerPrefs.GetInt("zombieAtkLevel"+zombieNum);
		lifeSlider.value=0.1f*zombieLifeLevel;
		if(zombieLifeLevel>=10)
		{
			pieceTextLife.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			pieceTextLife.transform.parent.gameObject.SetActive(true);
			pieceTextLife.text=""+Mathf.FloorToInt(pieceCountLife[zombieLifeLevel]*zombieXS[zombieNum]);
		}
		atkSlider.value=0.1f*zombieAtkLevel;
		if(zombieAtkLevel>=10)
		{
			pieceTextAtk.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			pieceTextAtk.transform.parent.gameObject.SetActive(true);
			pieceTextAtk.text=""+Mathf.FloorToInt(pieceCountAtk[zombieAtkLevel]*zombieXS[zombieNum]);
		}
		if(zombieUnlockLevel[zombieNum]<=level)
		{
			propertyUI.SetActive(true);
			lockText.SetActive(false);
		}
		else
		{
			propertyUI.SetActive(false);
			lockText.SetActive(true);
			unlockText.text="Unlock at the third level "+zombieUnlockLevel[zombieNum];
		}
	}
	public void btnUpgradeLife()//生命值升级
	{
		if(coinCount>=pieceCountLife[zombieLifeLevel]*zombieXS[zombieNum])
		{
			// The charge is the cost rounded down, matching the price shown by check.
			coinCount-=Mathf.FloorToInt(pieceCountLife[zombieLifeLevel]*zombieXS[zombieNum]);
			PlayerPrefs.SetInt("coin",coinCount);
			coinText.text=""+coinCount;
			succesText.text="Upgrade Success！";
			succesText.gameObject.SetActive(false);
			succesText.gameObject.SetActive(true);
			zombieLifeLevel++;
			PlayerPrefs.SetInt("zombieLifeLevel"+zombieNum,zombieLifeLevel);
			check();
		}
		else
		{
			noMoneyUI.SetActive(true);
		}
	}
	public void btnUpgradeAtk()//激进值升级
	{
		if(coinCount>=pieceCountAtk[zombieAtkLevel]*zombieXS[zombieNum])
		{
			coinCount-=Mathf.FloorToInt(pieceCountAtk[zombieAtkLevel]*zombieXS[zombieNum]);
			PlayerPrefs.SetInt("coin",coinCount);
			coinText.text=""+coinCount;
			succesText.text="Upgrade Success！";
			succesText.gameObject.SetActive(false);
			succesText.gameObject.SetActive(true);
			zombieAtkLevel++;
			PlayerPrefs.SetInt("zombieAtkLevel"+zombieNum,zombieAtkLevel);
			check();
		}
		else
		{
			noMoneyUI.SetActive(true);
		}
	}
	public void btnPlay()//开始
	{
		SceneManager.LoadScene("game");
	}
	void Update () 
	{
		// Delete erases all saved data; keypad 1 adds and saves 1000 coins.
		if(Input.GetKeyDown(KeyCode.Delete))
		{
			PlayerPrefs.DeleteAll();
		}
		else if(Input.GetKeyDown(KeyCode.Keypad1))
		{
			coinCount+=1000;
			PlayerPrefs.SetInt("coin",coinCount);
			coinText.text=""+coinCount;
		}
	}

	IEnumerator GetText()//联网的json解析
	{
		using(UnityWebRequest www=UnityWebRequest.Get("https://config.example/appinfo/new1"))
		{
			yield return www.Send();
			// On any network or HTTP error, or a non-200 reply, nothing changes and the values
			// from Awake stay in use.
			if (www.isHttpError||www.isNetworkError) 
			{

			} 
			else 
			{
				if(www.responseCode==200)
				{
					var jsonStr=www.downloadHandler.text;
					BaseJsonInfo bsi=JsonMapper.ToObject<BaseJsonInfo>(jsonStr);
					// transJsonInfo reports whether the config changed; only then are the ad
					// helpers initialised again.
					bool isChange=UnityJsonHelper.transJsonInfo(bsi);
					if(isChange)
					{
						AdmobHelper.Instance().initAdmob();
						AdmobHelper.Instance().preLoadAd();
						if(UnityJsonHelper.key_a==2)
						{
							UnityMyHelper.Instance().initUnityAd();
						}
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Reads the app's own first signing certificate through Android Java calls, hashes it with MD5
	/// and formats it as upper-case byte pairs separated by colons, e.g. ab12cd becomes AB:12:CD.
	/// Returns null when the package reports no signatures.
	/// </summary>
	private string GetSignatureMD5Hash()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass(
			"com.unity3d.player.UnityPlayer");

		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass pm = new AndroidJavaClass( "android.content.pm.PackageManager" );

		string packageName = currentActivity.Call<string>( "getPackageName");

		var GET_SIGNATURES = pm.GetStatic<int>("GET_SIGNATURES");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

		AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);

		AndroidJavaObject[] attributes = packageInfo.Get<AndroidJavaObject[]>("signatures");

		if( attributes != null && attributes.Length > 0)
		{
			byte[] bytes = attributes[0].Call<byte[]>( "toByteArray" );
			string hash = GetMD5Hash( bytes );

			hash=hash.ToUpper();
			StringBuilder md5 = new StringBuilder();
			for(int i=0;i<hash.Length;i++)
			{
				if(i>0 && ((i%2)==0))
				{
					md5.Append(':');
				}
				md5.Append(hash[i]);

			}
			return md5.ToString();
		}
		return null;

	}
	/// <summary>
	/// Produces lower-case hex, two characters per byte, so a 16-byte MD5 gives 32 characters; any
	/// failure is rethrown with the original message appended.
	/// </summary>
	private string GetMD5Hash( byte[] bytedata )
	{
		try
		{
			System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] hash = md5.ComputeHash( bytedata );

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				sb.Append( hash[i].ToString("x2") );
			}
			return sb.ToString();
		}	
		catch (System.Exception ex)
		{
			throw new System.Exception("GetMD5Hash() fail,error:" + ex.Message);
		}
	}

}
