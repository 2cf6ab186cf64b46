using UnityEngine;

/// <summary>
/// The remote ad settings, cached in PlayerPrefs so that a start without the network uses the last ones.
/// </summary>
public class UnityJsonHelper
{
	public static int key_a;
	public static void initInfo()
	{
		key_a=PlayerPrefs.GetInt("key_a");
	}
	public static bool transJsonInfo(BaseJsonInfo info)
	{
		bool isChange=info.key_a!=PlayerPrefs.GetInt("key_a");
		PlayerPrefs.SetInt("key_a",info.key_a);
		key_a=info.key_a;
		return isChange;
	}
}

public class BaseJsonInfo
{
	public int key_a;
}
