// Stand-in for the Unity engine: only the members that the game's scripts call, kept plain, and the
// host's part (Engine): the scenes and prefabs that the host registers, and the frame loop it runs.
// Nothing is drawn: positions are plain numbers, GUI.DrawTexture only records what it was given.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		/// <summary>
		/// Only this conversion treats a destroyed object as gone; == and != against null compare
		/// references here, while Unity's overloaded equality also reports a destroyed object as
		/// null.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return (object)o!=null&&!o.destroyed;
		}
		public static GameObject Instantiate(GameObject original,Vector3 position,Quaternion rotation)
		{
			GameObject g=clone(original);
			g.transform.position=position;
			g.transform.rotation=rotation;
			return g;
		}
		// Like Unity, a copy gets new components whose public fields are copied; the rest start anew.
		static GameObject clone(GameObject o)
		{
			// The copy keeps the original's name, while Unity appends (Clone).
			GameObject g=new GameObject(o.name);
			g.tag=o.tag;
			g.SetActive(o.activeSelf);
			g.transform.position=o.transform.position;
			g.transform.localScale=o.transform.localScale;
			foreach(Component c in o.components)
			{
				Component k=(Component)System.Activator.CreateInstance(c.GetType());
				foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public|BindingFlags.Instance))
				{
					f.SetValue(k,f.GetValue(c));
				}
				k.gameObject=g;
				g.components.Add(k);
			}
			foreach(Transform t in o.transform.children)
			{
				clone(t.gameObject).transform.SetParent(g.transform);
			}
			return g;
		}
		/// <summary>
		/// Destroy acts at once here, flagging the object and its components and dropping them from
		/// the scene list, while Unity waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			obj.destroyed=true;
			GameObject g=obj as GameObject;
			if(g==null)
			{
				return;
			}
			Engine.objects.Remove(g);
			g.transform.destroyed=true;
			foreach(Component c in g.components)
			{
				c.destroyed=true;
			}
			foreach(Transform t in g.transform.children)
			{
				Destroy(t.gameObject);
			}
		}
		public static T FindObjectOfType<T>() where T:Object
		{
			foreach(GameObject g in Engine.objects)
			{
				T c=g.GetComponent<T>();
				if(c!=null&&g.activeInHierarchy)
				{
					return c;
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		public string tag="Untagged";
		public Transform transform;
		internal List<Component> components=new List<Component>();
		bool active=true;
		public GameObject(string name)
		{
			this.name=name;
			transform=new Transform();
			transform.gameObject=this;
			Engine.objects.Add(this);
		}
		public bool activeSelf
		{
			get { return active; }
		}
		public bool activeInHierarchy
		{
			get { return active&&(transform.parent==null||transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			active=value;
		}
		public T GetComponent<T>()
		{
			foreach(Component c in components)
			{
				if(c is T t)
				{
					return t;
				}
			}
			return default(T);
		}
		public T AddComponent<T>() where T:Component,new()
		{
			T c=new T();
			c.gameObject=this;
			components.Add(c);
			return c;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found=FindGameObjectsWithTag(tag);
			return found.Length>0?found[0]:null;
		}
		/// <summary>
		/// A tag that no object carries gives an empty array here; Unity throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(g=>g.tag==tag&&g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken,started;
		public Transform transform
		{
			get { return gameObject.transform; }
		}
		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// Position does not follow the parent here, unlike Unity, where moving a parent moves its
		/// children.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale=new Vector3(1,1,1);
		public Transform parent { get; private set; }
		internal List<Transform> children=new List<Transform>();
		public void SetParent(Transform p)
		{
			if(parent!=null)
			{
				parent.children.Remove(this);
			}
			parent=p;
			p.children.Add(this);
		}
		public Transform Find(string n)
		{
			return children.Find(c=>c.gameObject.name==n);
		}
	}

	public class MonoBehaviour : Component
	{
		// Runs the routine to its first yield at once; Engine.Frame resumes it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c=new Coroutine();
			c.owner=this;
			c.routine=routine;
			if(c.next())
			{
				Engine.coroutines.Add(c);
			}
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wait;
		internal bool next()
		{
			if(!routine.MoveNext())
			{
				return false;
			}
			WaitForSeconds w=routine.Current as WaitForSeconds;
			wait=w!=null?w.seconds:0;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds)
		{
			this.seconds=seconds;
		}
	}

	/// <summary>
	/// The host's part: scenes and prefabs are registered by the host; Frame runs one fixed step of
	/// the loop: Awake and Start of new components, Update, FixedUpdate, coroutines, OnGUI, then a
	/// scene load that SceneManager asked for.
	/// </summary>
	public static class Engine
	{
		public const float step=0.02f;
		public static List<GameObject> objects=new List<GameObject>();
		public static string scene;
		internal static List<Coroutine> coroutines=new List<Coroutine>();
		internal static Dictionary<string,Object> prefabs=new Dictionary<string,Object>();
		internal static string nextScene;
		static Dictionary<string,System.Action> scenes=new Dictionary<string,System.Action>();
		public static void RegisterScene(string name,System.Action build)
		{
			scenes[name]=build;
		}
		// A prefab is kept out of the scene, so it is neither found nor run.
		public static void RegisterPrefab(string path,GameObject prefab)
		{
			unlist(prefab);
			prefabs[path]=prefab;
		}
		static void unlist(GameObject g)
		{
			objects.Remove(g);
			foreach(Transform t in g.transform.children)
			{
				unlist(t.gameObject);
			}
		}
		public static void LoadScene(string name)
		{
			foreach(GameObject g in objects.ToArray())
			{
				Object.Destroy(g);
			}
			coroutines.Clear();
			scene=name;
			scenes[name]();
		}
		public static void Run(float seconds)
		{
			for(float t=0;t<seconds;t+=step)
			{
				Frame();
			}
		}
		public static void Frame()
		{
			Time.deltaTime=step*Time.timeScale;
			Time.time+=Time.deltaTime;
			List<Component> pending;
			while((pending=behaviours(c=>!c.started)).Count>0)
			{
				foreach(Component c in pending)
				{
					// Awake is put off to the next frame, together with Start; Unity calls it as
					// soon as the component is added or its object is instantiated.
					if(!c.awoken)
					{
						c.awoken=true;
						send(c,"Awake");
					}
				}
				foreach(Component c in pending)
				{
					c.started=true;
					send(c,"Start");
				}
			}
			foreach(Component c in behaviours(c=>c.started))
			{
				send(c,"Update");
			}
			// FixedUpdate runs once a frame, after Update; Unity runs it before Update, as many
			// times as fixed steps fit in the elapsed time.
			if(Time.timeScale>0)
			{
				foreach(Component c in behaviours(c=>c.started))
				{
					send(c,"FixedUpdate");
				}
			}
			foreach(Coroutine c in coroutines.ToArray())
			{
				if(!c.owner||!c.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(c);
				}
				else if((c.wait-=Time.deltaTime)<=0&&!c.next())
				{
					coroutines.Remove(c);
				}
			}
			GUI.drawn.Clear();
			foreach(Component c in behaviours(c=>c.started))
			{
				send(c,"OnGUI");
			}
			Input.keys.Clear();
			if(nextScene!=null)
			{
				string n=nextScene;
				nextScene=null;
				LoadScene(n);
			}
		}
		static List<Component> behaviours(System.Predicate<Component> p)
		{
			List<Component> found=new List<Component>();
			foreach(GameObject g in objects)
			{
				if(g.activeInHierarchy)
				{
					found.AddRange(g.components.FindAll(c=>c is MonoBehaviour&&p(c)));
				}
			}
			return found;
		}
		static void send(Component c,string message)
		{
			MethodInfo m=c.GetType().GetMethod(message,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic,null,System.Type.EmptyTypes,null);
			if(m!=null&&c&&c.gameObject.activeInHierarchy)
			{
				// An exception thrown by a script stops the frame and the host here, while Unity
				// logs it and carries on.
				m.Invoke(c,BindingFlags.DoNotWrapExceptions,null,null,null);
			}
		}
	}

	public struct Vector3
	{
		public float x,y,z;
		public Vector3(float x,float y,float z)
		{
			this.x=x;
			this.y=y;
			this.z=z;
		}
		public float magnitude
		{
			get { return (float)System.Math.Sqrt(x*x+y*y+z*z); }
		}
		public static Vector3 operator+(Vector3 a,Vector3 b)
		{
			return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);
		}
		public static Vector3 operator-(Vector3 a,Vector3 b)
		{
			return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z);
		}
		public static Vector3 operator*(Vector3 a,float d)
		{
			return new Vector3(a.x*d,a.y*d,a.z*d);
		}
		public static float Distance(Vector3 a,Vector3 b)
		{
			return (a-b).magnitude;
		}
		public static Vector3 MoveTowards(Vector3 current,Vector3 target,float maxDistanceDelta)
		{
			float d=Distance(current,target);
			return d<=maxDistanceDelta?target:current+(target-current)*(maxDistanceDelta/d);
		}
		public override string ToString()
		{
			return "("+x.ToString("0.0")+", "+y.ToString("0.0")+", "+z.ToString("0.0")+")";
		}
	}

	public struct Vector2
	{
		public float x,y;
		public Vector2(float x,float y)
		{
			this.x=x;
			this.y=y;
		}
		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x,v.y);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public struct Color
	{
		public float r,g,b,a;
		public Color(float r,float g,float b)
		{
			this.r=r;
			this.g=g;
			this.b=b;
			a=1;
		}
	}

	public struct Rect
	{
		public float x,y,width,height;
		public Rect(float x,float y,float width,float height)
		{
			this.x=x;
			this.y=y;
			this.width=width;
			this.height=height;
		}
	}

	public static class Random
	{
		static System.Random r=new System.Random();
		// The int form leaves out its maximum.
		public static int Range(int min,int max)
		{
			return min<max?r.Next(min,max):min;
		}
		public static float Range(float min,float max)
		{
			return min+(float)r.NextDouble()*(max-min);
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f)
		{
			return (int)System.Math.Floor(f);
		}
	}

	// Kept in memory only.
	public static class PlayerPrefs
	{
		static Dictionary<string,int> ints=new Dictionary<string,int>();
		public static int GetInt(string key,int defaultValue=0)
		{
			int v;
			return ints.TryGetValue(key,out v)?v:defaultValue;
		}
		public static void SetInt(string key,int value)
		{
			ints[key]=value;
		}
		public static void DeleteAll()
		{
			ints.Clear();
		}
	}

	public static class Time
	{
		public static float timeScale=1;
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode { Delete, Keypad1 }

	// Keys and axes are set by the host; a key is down for one frame.
	public static class Input
	{
		internal static HashSet<KeyCode> keys=new HashSet<KeyCode>();
		static Dictionary<string,float> axes=new Dictionary<string,float>();
		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}
		/// <summary>
		/// The value stays exactly as the host set it, unlike Unity's keyboard axes, which ease
		/// toward the keys held and back to zero.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			axes.TryGetValue(axisName,out v);
			return v;
		}
		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}
		public static void SetAxis(string axisName,float value)
		{
			axes[axisName]=value;
		}
	}

	public static class Screen
	{
		public static int width=1280;
		public static int height=720;
	}

	// Looks straight down: world x and z become screen x and y, 20 pixels a unit.
	public class Camera : Component
	{
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c=transform.position;
			return new Vector3(Screen.width/2f+(p.x-c.x)*20,Screen.height/2f+(p.z-c.z)*20,c.y-p.y);
		}
	}

	public static class GUI
	{
		public static List<Texture> drawn=new List<Texture>();
		public static void DrawTexture(Rect position,Texture image)
		{
			drawn.Add(image);
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		Material m;
		public Material material
		{
			get { return m??(m=new Material()); }
		}
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			Engine.prefabs.TryGetValue(path,out o);
			return o;
		}
	}

	public static class Application
	{
		public static string identifier="com.example.zombiehorde";
	}

	public class HideInInspector : System.Attribute
	{
	}

	public static class Debug
	{
		public static List<string> lines=new List<string>();
		public static void Log(object message)
		{
			System.Console.WriteLine("log: "+message);
			lines.Add(""+message);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}

	public class Slider : Component
	{
		public float value;
	}
}

namespace UnityEngine.SceneManagement
{
	// The load happens at the end of the frame.
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.nextScene=sceneName;
		}
	}
}
