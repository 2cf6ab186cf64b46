using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An enemy's name on the screen's edge, in the colour of its name tag.
/// </summary>
public class ArrowNameText : MonoBehaviour
{
	public void setColor(Color c)
	{
		GetComponent<Text>().color=c;
	}
}
