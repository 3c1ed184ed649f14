/*
 * An asset that holds a list of prefabs. get scans the list in order and returns the first prefab
 * whose name matches exactly; when none matches, it logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Data", menuName = "Prefab/GameObjectList", order = 1)]
public class ScriptableObjectGameObjectList : ScriptableObject {
    [SerializeField]
    private List<GameObject> GameObjectList;

    void OnValidate () {
		
	}

    void OnEnable() {
    }

	public GameObject get(string ObjName){
        foreach (var gameObj in GameObjectList) {
            if (gameObj.name == ObjName) {
                return gameObj;
            }
        }
        Debug.LogError("Scriptable Object에 해당 아이템이 없습니다. " + ObjName);
        return null;
	}
}
