/*
 * Drives the game's scenes like a player and checks PlayerPrefs, the lines logged to Debug.lines
 * and which UI objects are active. Scenes are loaded through Engine, buttons and keys go through
 * Program.command, and time moves with Engine.Frame or Engine.Run. The helpers share static state
 * such as PlayerPrefs, environment variables, the ad key and the log, so the assembly attribute
 * runs tests one at a time and the constructor resets that state. Each test loads a scene, acts on
 * it, then asserts, and load clears the log first so log checks only see output from that load
 * onward.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object=UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

// Each test runs the example's scenes as the program joins them, clicking and waiting like a player.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this runs before each one and puts all shared
	/// static state back to a known start before Program.Setup.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale=1;
		Input.SetAxis("Horizontal",0);
		Input.SetAxis("Vertical",0);
		UnityJsonHelper.key_a=0;
		UnityMyHelper.Instance().videoReady=false;
		// UnityWebRequest.Send replaces the URL's scheme and host with WEB_HOST, so no request
		// reaches the URL's own host; the remote-settings test swaps in its own listener.
		System.Environment.SetEnvironmentVariable("WEB_HOST","http://127.0.0.1:1");
		System.Environment.SetEnvironmentVariable("APK_CERT",null);
		Program.Setup();
	}
	static void load(string scene)
	{
		// Clearing here is what lets tests use positional checks such as Take(2) on Debug.lines.
		Debug.lines.Clear();
		Engine.LoadScene(scene);
		Engine.Frame();
	}
	static void click(params string[] command)
	{
		Program.command(command);
	}
	static bool active(string name)
	{
		// Only objects active in the hierarchy count, so a hidden object with the same name reads
		// as false.
		return Engine.objects.Exists(g=>g.name==name&&g.activeInHierarchy);
	}
	static string text(string name)
	{
		// If no active object has this name, Find returns null and GetComponent throws, which
		// fails the test.
		return Engine.objects.Find(g=>g.name==name&&g.activeInHierarchy).GetComponent<Text>().text;
	}
	static List<zombie> side(bool isPlayer)
	{
		// isPlayer true selects the player's horde and false selects the zombies of every enemy
		// horde.
		return GameObject.FindGameObjectsWithTag("zombie").Select(g=>g.GetComponent<zombie>()).Where(z=>z.isPlayer==isPlayer).ToList();
	}
	static List<enemy> enemies()
	{
		return Engine.objects.Select(g=>g.GetComponent<enemy>()).Where(e=>e!=null).ToList();
	}
	static void kill(bool isPlayer)
	{
		// A hit of 1000 is well above the 150 HP the level test expects at life level 5, so this
		// clears the whole side.
		side(isPlayer).ForEach(z=>z.GetComponent<HPshow>().hit(1000));
	}
	static void level(int n)
	{
		// The zombie0 flag and the level number must be saved before loading, because the game
		// scene reads them while it loads.
		PlayerPrefs.SetInt("zombie0",1);
		PlayerPrefs.SetInt("level",n);
		load("game");
	}

	[Fact]
	public void MenuStartsAdsFromTheCacheAndPreviewsTheFirstZombie()
	{
		load("main");
		// This works only because load cleared the log, so AdMob must log first in the menu.
		Assert.Equal(new[]{"AdMob init","AdMob preload"},Debug.lines.Take(2));
		Assert.DoesNotContain("Unity Ads init",Debug.lines);
		Assert.Contains("Umeng event package [name, com.example.zombiehorde]",Debug.lines);
		Assert.Contains("AdMob banner hidden",Debug.lines);
		Assert.Equal(1,PlayerPrefs.GetInt("level"));
		Assert.Equal(1,PlayerPrefs.GetInt("zombie0"));
		Assert.Equal(new[]{"0","10","10","50"},new[]{"coinText","pieceTextLife","pieceTextAtk","pieceTextSpeed"}.Select(text));
		GameObject preview=GameObject.FindGameObjectWithTag("zombie");
		Assert.Equal("zombie0",preview.name);
		Assert.True(preview.transform.Find("Birth_fx"));
		// With key_a saved as 2, the next menu load also starts Unity Ads.
		PlayerPrefs.SetInt("key_a",2);
		load("main");
		Assert.Contains("Unity Ads init",Debug.lines);
	}

	[Fact]
	public void BrowsingWrapsAroundAndLocksTypesAboveTheLevel()
	{
		PlayerPrefs.SetInt("level",3);
		load("main");
		click("btnNext");
		Assert.Equal("15",text("pieceTextLife"));
		click("btnNext");
		Assert.False(active("propertyUI"));
		Assert.Equal("Unlock at the third level 6",text("unlockText"));
		click("btnNext");
		Assert.Equal("zombie0",GameObject.FindGameObjectWithTag("zombie").name);
		click("btnPrevious");
		Assert.Equal("zombie2",GameObject.FindGameObjectWithTag("zombie").name);
		Assert.Single(GameObject.FindGameObjectsWithTag("zombie"));
	}

	[Fact]
	public void UpgradesSpendCoinsUntilTheLastLevel()
	{
		load("main");
		click("btnUpgradeLife");
		Assert.True(active("noMoneyUI"));
		// The Keypad1 key supplies coins, and after three upgrades 930 are left.
		click("key","Keypad1");
		click("btnUpgradeLife");
		click("btnUpgradeAtk");
		click("btnUpgradeSpeed");
		Assert.Equal(930,PlayerPrefs.GetInt("coin"));
		Assert.Equal(new[]{1,1,1},new[]{"zombieLifeLevel0","zombieAtkLevel0","speedLevel"}.Select(k=>PlayerPrefs.GetInt(k)));
		Assert.Equal("20",text("pieceTextLife"));
		// Starting at 9, one upgrade reaches 10, after which the speed button is hidden.
		PlayerPrefs.SetInt("speedLevel",9);
		load("main");
		click("btnUpgradeSpeed");
		Assert.Equal(10,PlayerPrefs.GetInt("speedLevel"));
		Assert.False(active("btnUpgradeSpeed"));
	}

	[Fact]
	public void DeleteClearsTheSaveInBothScenesAndPlayLoadsTheLevel()
	{
		load("main");
		click("key","Delete");
		Assert.Equal(0,PlayerPrefs.GetInt("level"));
		click("btnPlay");
		Assert.True(Object.FindObjectOfType<gameManage>());
		click("key","Delete");
		Assert.Equal(0,PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void RemoteSettingsSetTheAdsUpAgainOnlyWhenTheyChange()
	{
		using(HttpListener server=new HttpListener())
		{
			server.Prefixes.Add("http://127.0.0.1:18461/");
			server.Start();
			System.Environment.SetEnvironmentVariable("WEB_HOST","http://127.0.0.1:18461");
			// There are two passes with one constructor run, so pass cached=2 starts with key_a=2
			// already saved by pass 0. Ads are set up twice only when the fetched value differs
			// from the saved one.
			for(int cached=0;cached<=2;cached+=2)
			{
				// One request is served per pass on a background task. Only the /appinfo/new1 path
				// gets the JSON body and any other path gets an empty reply.
				Task.Run(()=>
				{
					HttpListenerContext c=server.GetContext();
					byte[] b=Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath=="/appinfo/new1"?"{\"key_a\":2}":"");
					c.Response.OutputStream.Write(b,0,b.Length);
					c.Response.Close();
				});
				load("main");
				Engine.Frame();
				Assert.Equal(2,PlayerPrefs.GetInt("key_a"));
				// The counts are per pass because load clears Debug.lines. For example, pass 0
				// logs AdMob init twice and pass 2 logs it once.
				Assert.Equal(cached==0?2:1,Debug.lines.Count(l=>l=="AdMob init"));
				Assert.Equal(1,Debug.lines.Count(l=>l=="Unity Ads init"));
			}
		}
		// The listener is closed by now, so this check shows that the saved pref alone sets
		// UnityJsonHelper.key_a.
		PlayerPrefs.SetInt("key_a",2);
		load("main");
		Engine.Frame();
		Assert.Equal(2,UnityJsonHelper.key_a);
	}

	[Fact]
	public void SignEventCarriesTheCertificateMD5()
	{
		load("main");
		Assert.Contains("Umeng event sign [value, ]",Debug.lines);
		string cert=Path.GetTempFileName();
		File.WriteAllBytes(cert,new byte[]{1,2,3});
		System.Environment.SetEnvironmentVariable("APK_CERT",cert);
		load("main");
		// The MD5 bytes are written as hex pairs joined by colons instead of dashes.
		string md5=System.BitConverter.ToString(MD5.HashData(new byte[]{1,2,3})).Replace('-',':');
		Assert.Contains("Umeng event sign [value, "+md5+"]",Debug.lines);
	}

	[Fact]
	public void LevelStartsWithNamedEnemiesOnFreeWalkPoints()
	{
		PlayerPrefs.SetInt("zombieLifeLevel0",5);
		level(3);
		Assert.Equal("Level  3",text("levelText"));
		Assert.False(active("controlTis"));
		Assert.Contains("AdMob banner shown",Debug.lines);
		gameManage gm=Object.FindObjectOfType<gameManage>();
		List<enemy> es=enemies();
		Assert.Equal(3,es.Count);
		// The bounds are 3×4 to 3×7 zombies for the three enemies.
		Assert.InRange(side(false).Count,12,21);
		for(int i=0;i<3;i++)
		{
			// Enemy i takes its name from the i-th block of eight entries in enemyName. For
			// example, index 10 gives 10/8 = 1, so it belongs to enemy 1.
			Assert.Equal(i,System.Array.IndexOf(gm.enemyName,es[i].nameText)/8);
			Assert.Equal(es[i].nameText,gm.arrowNameTexts[i].GetComponent<Text>().text);
		}
		Assert.Equal(es.Select(e=>e.nameText),Engine.objects.Where(g=>g.name=="nameInUI"&&g.activeSelf).Select(g=>g.GetComponent<Text>().text));
		Vector3 p=Object.FindObjectOfType<player>().transform.position;
		List<Vector3> points=GameObject.FindGameObjectsWithTag("enemyWalkPoint").Select(g=>g.transform.position).ToList();
		Assert.Contains(p,points);
		Assert.All(es,e=>Assert.True(Vector3.Distance(e.transform.position,p)>10));
		Assert.Equal(5,side(true).Count);
		// Life level 5 gives every player zombie 150 HP, compared to within 3 decimal places.
		Assert.All(side(true),z=>Assert.Equal(150,z.GetComponent<HPshow>().HP,3));
	}

	[Fact]
	public void HordesThatMeetFightAndKillsEarnCoins()
	{
		level(1);
		player p=Object.FindObjectOfType<player>();
		enemy e=enemies()[0];
		int before=side(false).Count;
		HashSet<string> bars=new HashSet<string>();
		// The player steers toward the first enemy by the sign of the offset on x and z. The loop
		// stops once any enemy zombie dies, or after 3000 frames.
		for(int i=0;i<3000&&side(false).Count==before;i++)
		{
			Vector3 d=e.transform.position-p.transform.position;
			Input.SetAxis("Horizontal",System.Math.Sign(d.x));
			Input.SetAxis("Vertical",System.Math.Sign(d.z));
			Engine.Frame();
			bars.UnionWith(GUI.drawn.Select(t=>t.name));
		}
		// Coins start at 0 and each enemy zombie killed adds one.
		Assert.Equal(""+(before-side(false).Count),text("coinText"));
		Assert.Subset(bars,new HashSet<string>{"blood_red","blood_green"});
		name tag=Object.FindObjectOfType<name>();
		Assert.Equal(e.transform.position.x,tag.transform.position.x);
		// The name tag follows its enemy at the same x and 0.5 lower on z.
		Assert.Equal(e.transform.position.z-0.5f,tag.transform.position.z);
		Color c=tag.getColor();
		Assert.Equal(c,Object.FindObjectOfType<gameManage>().arrowNameTexts[0].GetComponent<Text>().color);
		Assert.Equal(c,Engine.objects.Find(g=>g.name=="nameInUI"&&g.activeSelf).GetComponent<Text>().color);
	}

	[Fact]
	public void DestroyingEveryHordeWinsAndSavesTheNextLevel()
	{
		PlayerPrefs.SetInt("coin",7);
		level(1);
		Assert.True(active("controlTis"));
		enemy e=enemies()[0];
		string n=e.nameText;
		int killed=side(false).Count;
		kill(false);
		Engine.Frame();
		Engine.Frame();
		// A destroyed object converts to false, so the enemy itself is gone.
		Assert.False(e);
		Assert.False(Object.FindObjectOfType<gameManage>().arrowNameTexts[0].gameObject.activeSelf);
		Assert.False(Object.FindObjectOfType<name>());
		Assert.Equal(n+"<color=#81C194FF><size=90>'s Zombies Destroyed</size></color>",text("showText"));
		// The total is the 7 starting coins, plus one per enemy zombie killed, plus the 50 reward.
		Assert.Equal(7+killed+50,PlayerPrefs.GetInt("coin"));
		Assert.Equal(2,PlayerPrefs.GetInt("level"));
		Assert.False(active("gameWinUI"));
		// The win panel is still hidden until about 2 seconds have run.
		Engine.Run(2);
		Assert.Equal("+50",text("rewardText"));
		Assert.Equal(new[]{"AdMob interstitial","Umeng finish level Level  1"},Debug.lines.TakeLast(2));
		click("btnNext");
		Assert.Equal("Level  2",text("levelText"));
		click("btnMain");
		Assert.Equal(""+(7+killed+50),text("coinText"));
	}

	[Fact]
	public void PastTheEndOfTheTablesTheLastEntriesServe()
	{
		level(31);
		Assert.Equal(7,enemies().Count);
		Assert.InRange(side(false).Count,7*8,7*11);
		kill(false);
		Engine.Run(2.1f);
		Assert.Equal("+630",text("rewardText"));
	}

	[Fact]
	public void LosingTheHordeEndsTheLevelOnceAndKeepsTheCoins()
	{
		level(1);
		// Killing one enemy zombie first earns the single coin that must survive the loss.
		side(false)[0].GetComponent<HPshow>().hit(1000);
		kill(true);
		Engine.Run(2.1f);
		Assert.True(active("gameLoseUI"));
		Assert.Equal(1,PlayerPrefs.GetInt("coin"));
		Assert.Equal(1,PlayerPrefs.GetInt("level"));
		Assert.Equal(2,Debug.lines.Count(l=>l=="AdMob interstitial"));
		// All player zombies die, yet only one fail event is logged.
		Assert.Single(Debug.lines,l=>l.StartsWith("Umeng fail level"));
	}

	[Fact]
	public void RecoverHealsThePlayersZombiesThenIsLocked()
	{
		level(1);
		HPshow h=side(true)[0].GetComponent<HPshow>();
		h.hit(40);
		click("btnRecover");
		// The first recover restores full HP, and the second leaves the 40 damage because the
		// button is locked.
		Assert.Equal(100,h.HP);
		h.hit(40);
		click("btnRecover");
		Assert.Equal(60,h.HP);
	}

	[Fact]
	public void AddZombieAddsOneThenIsLocked()
	{
		level(1);
		click("btnAddZombie");
		click("btnAddZombie");
		// The start of five plus one from the first click makes six; the second click adds
		// nothing.
		Assert.Equal(6,side(true).Count);
	}

	[Fact]
	public void PauseHoldsMovesAndTimersUntilResume()
	{
		level(1);
		gameManage gm=Object.FindObjectOfType<gameManage>();
		player p=Object.FindObjectOfType<player>();
		click("btnRecover");
		click("btnPause");
		Vector3 at=p.transform.position;
		click("move","1","0");
		// While paused, eleven seconds pass with move input held, and neither the player nor the
		// recover cooldown moves.
		click("wait","11");
		Assert.Equal(at,p.transform.position);
		Assert.False(gm.btnRecoverDO);
		click("btnResume");
		click("wait","10");
		// Ten seconds after resuming, recover is available again and the player has moved more
		// than 30 along x.
		Assert.True(gm.btnRecoverDO);
		Assert.True(p.transform.position.x>at.x+30);
		click("btnPause");
		click("btnRestart");
		// Restart destroys the old manager, so the stale reference is false while a new one
		// exists.
		Assert.False(gm);
		Assert.True(Object.FindObjectOfType<gameManage>());
		p=Object.FindObjectOfType<player>();
		at=p.transform.position;
		click("wait","1");
		Assert.True(p.transform.position.x>at.x);
	}

	[Fact]
	public void WithKeyA2OnlyEveryFifthEndShowsAnAd()
	{
		UnityJsonHelper.key_a=2;
		// Each case gives the saved vCount, whether a video is ready, and the expected counts of
		// interstitials and reward videos. vCount wraps from 4 to 0, and in that pass a ready
		// video plays alongside one interstitial, while without one a second interstitial is
		// logged.
		foreach((int count,bool ready,int interstitials,int videos) in new[]{(0,false,1,0),(4,false,2,0),(4,true,1,1)})
		{
			PlayerPrefs.SetInt("vCount",count);
			UnityMyHelper.Instance().videoReady=ready;
			level(1);
			kill(true);
			Engine.Run(2.1f);
			Assert.Equal((count+1)%5,PlayerPrefs.GetInt("vCount"));
			Assert.Equal(interstitials,Debug.lines.Count(l=>l=="AdMob interstitial"));
			Assert.Equal(videos,Debug.lines.Count(l=>l=="Unity Ads reward video"));
		}
	}
}
