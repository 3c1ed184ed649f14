/*
 * Asset holding sprites, looked up by name or picked at random.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "Data", menuName = "UI/SpriteList", order = 1)]
public class ScriptableObjectSpriteList : ScriptableObject
{
    public List<Sprite> spriteList;

    void OnValidate()
    {
    }

    public Sprite get(string ObjName){
        // Returns the first match by name; if none matches, it logs the name and returns null.
        foreach(Sprite s in spriteList){
            if(s.name == ObjName){
                return s;
            }
        }
        Debug.Log("Scriptable Object에 " + ObjName + " 아이템이 없습니다.");
        return null;
    }

    public Sprite GetRandom(){
        // Integer Random.Range excludes the max, so the list must not be empty.
        int randIndex = Random.Range(0,spriteList.Count);
        return spriteList[randIndex];
    }
}
