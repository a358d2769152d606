/*
 * Gives each T one lazily created component through inst, added to a GameObject named "Singleton",
 * which is created if none exists.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T inst{
		get{
			if(instance == null) {
				if(GameObject.Find("Singleton") == null) {
					var SonObj = new GameObject();
					SonObj.name = "Singleton";
					instance = SonObj.AddComponent<T>();
				} else {
					var SonObj = GameObject.Find("Singleton");
					instance = SonObj.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
