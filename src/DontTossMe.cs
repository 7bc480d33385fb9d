/*
 * Keeps one object per thereCanBeOnlyOne key across scene loads. On Start it scans every
 * GameObject for another DontTossMe with the same key and destroys its own object if it finds one;
 * otherwise it marks the object DontDestroyOnLoad.
 */
using UnityEngine;

public class DontTossMe : MonoBehaviour
{

    public string thereCanBeOnlyOne = string.Empty;
    

    void Start()
    {
        bool foundDupe = false;

        GameObject[] gameObjects = FindObjectsOfType<GameObject>();
        // The flag ends the outer scan at the first match; the break ends the inner loop.
        for (int i = 0; i < gameObjects.Length && !foundDupe; i++)
        {
            DontTossMe[] scripts = gameObjects[i].GetComponents<DontTossMe>();
            if (scripts != null && scripts.Length > 0)
            {
                for (int j = 0; j < scripts.Length; j++)
                {
                    if (scripts[j] != this && scripts[j].thereCanBeOnlyOne == thereCanBeOnlyOne)
                    {
                        foundDupe = true;
                        break;
                    }
                }
            }
        }

        if (foundDupe)
        {
            Destroy(gameObject);
            return;
        }
        
        DontDestroyOnLoad(transform.gameObject);
    }
}
