using UnityEngine;

//Ultility "InspectorHelp" Script for Inspector Tips Panel for display info and reference links

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.

public class CFX_InspectorHelp : MonoBehaviour
{

	public bool Locked;
	public string Title;
	public string HelpText;
	public int MsgType;

	/// <summary>
	/// Inspector context menu entry that clears Locked so the help fields can be edited again.
	/// </summary>
	[ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
}
