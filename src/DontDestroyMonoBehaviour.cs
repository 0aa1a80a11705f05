/*
 * Keeps its GameObject alive across scene loads, set up in Awake.
 */
using UnityEngine;

public class DontDestroyMonoBehaviour : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
