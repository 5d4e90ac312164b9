// Stand-in for the 2D Toolkit sprite kit: a sprite picks a named sprite of its collection; the art
// is a blank placeholder.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public string[] spriteNames = new string[0];
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection = new tk2dSpriteCollectionData();
	public Color color = Color.white;

	public string spriteName { get; private set; }

	public void SetSprite(string name)
	{
		if (Array.IndexOf(Collection.spriteNames, name) < 0)
			Debug.LogError("No sprite " + name + " in the collection of " + gameObject.name);
		else
			spriteName = name;
	}
}
