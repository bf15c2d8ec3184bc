/*
 * Keeps a single GameServices object across scene loads, and any later copy destroys its own game
 * object in Awake.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public class GameServices : MonoBehaviour
{

    static GameServices Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(transform.gameObject);

        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
}
