// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the few classes of
// the Android device that the game reaches through it (namespace Android below), called by reflection.
// The app's signing certificate is the file named by the setting APK_CERT; unsigned when it is unset.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected object obj;
		protected System.Type type;
		protected AndroidJavaObject()
		{
		}
		AndroidJavaObject(object o)
		{
			obj=o;
			type=o.GetType();
		}
		public T Call<T>(string methodName,params object[] args)
		{
			return wrap<T>(type.GetMethod(methodName).Invoke(obj,args));
		}
		public T Get<T>(string fieldName)
		{
			return wrap<T>(type.GetField(fieldName).GetValue(obj));
		}
		public T GetStatic<T>(string fieldName)
		{
			return wrap<T>(type.GetField(fieldName).GetValue(null));
		}
		static T wrap<T>(object v)
		{
			if(v!=null&&typeof(T)==typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(v);
			}
			if(v!=null&&typeof(T)==typeof(AndroidJavaObject[]))
			{
				return (T)(object)System.Array.ConvertAll((object[])v,o=>new AndroidJavaObject(o));
			}
			return (T)v;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			type=typeof(AndroidJavaClass).Assembly.GetType("Android."+className.Substring(className.LastIndexOf('.')+1));
		}
	}
}

namespace Android
{
	public class UnityPlayer
	{
		public static Activity currentActivity=new Activity();
	}

	public class Activity
	{
		public string getPackageName()
		{
			return UnityEngine.Application.identifier;
		}
		public PackageManager getPackageManager()
		{
			return new PackageManager();
		}
	}

	public class PackageManager
	{
		public static int GET_SIGNATURES=64;
		public PackageInfo getPackageInfo(string packageName,int flags)
		{
			string cert=System.Environment.GetEnvironmentVariable("APK_CERT");
			PackageInfo info=new PackageInfo();
			info.signatures=string.IsNullOrEmpty(cert)?new Signature[0]:new[]{new Signature(System.IO.File.ReadAllBytes(cert))};
			return info;
		}
	}

	public class PackageInfo
	{
		public Signature[] signatures;
	}

	public class Signature
	{
		byte[] bytes;
		public Signature(byte[] bytes)
		{
			this.bytes=bytes;
		}
		public byte[] toByteArray()
		{
			return bytes;
		}
	}
}
