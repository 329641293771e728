/*
 * Level data with an image and a thumbnail, keyed by the level catalogue's type.
 */
using UnityEngine;
public class LevelData : ItemDataAbstract 
{
	public Texture2D image;
    public Texture2D thumbnail;

	public LevelData () {}

    public override string GetItemType() {

        return LevelDictionary.GetDictionaryType();
    }	
}
