/*
 * Spawns the prefab at index element and then removes its own game object immediately.
 */
using UnityEngine;

public class LoadPrefab : MonoBehaviour {

    public int element = 0;
    public GameObject[] prefabs;

    void Start()
    {
        Instantiate(prefabs[element]);
        DestroyImmediate(gameObject);
    }

}
